// Stand-in for DevExpress: marks a repository item of the project's own and names its registering method.
using System;

namespace DevExpress.XtraEditors.Registrator
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; }
    }
}

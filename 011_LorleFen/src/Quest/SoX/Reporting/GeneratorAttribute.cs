/*
 * Tags a class with identifier strings, and the class may carry several because AllowMultiple is
 * true.
 */
using System;

namespace Quest.SoX.Reporting
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class GeneratorAttribute : Attribute
    {

        private string id;

        public string Identifier
        {
            get { return id; }
        }

        public GeneratorAttribute(string identifier)
        {
            this.id = identifier;
        }
    }
}

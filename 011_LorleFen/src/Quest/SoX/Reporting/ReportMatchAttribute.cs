/*
 * Tags a class with identifier strings; several may be applied to one class.
 */
using System;

namespace Quest.SoX.Reporting
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ReportMatchAttribute : Attribute
{
    private string id;
    public string Identifier { get { return id; } }
    public ReportMatchAttribute(string identifier) { id = identifier; }
}

}

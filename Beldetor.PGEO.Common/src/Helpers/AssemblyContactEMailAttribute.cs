using System;

namespace Beldetor.PGEO.Common.Helpers
{
    /// <summary>
    /// Contact e-mail address of an assembly, read back by AssemblyInfoHelper.AssemblyContactEMail.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyContactEMailAttribute : Attribute
    {
        public AssemblyContactEMailAttribute(string value) { Value = value; }

        public string Value { get; private set; }
    }
}

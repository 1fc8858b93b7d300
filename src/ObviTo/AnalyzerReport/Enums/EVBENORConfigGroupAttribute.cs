/*
 * Attribute placed at most once on a field to tag it with a group name, which cannot change after
 * construction.
 */
using System;

namespace ObviTo.AnalyzerReport.Enums
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EVBENORConfigGroupAttribute : Attribute
    {
        public string GroupName
        {
            get;
            private set;
        }

        public EVBENORConfigGroupAttribute(string groupName)
        {
            GroupName = groupName;
        }
    }
}

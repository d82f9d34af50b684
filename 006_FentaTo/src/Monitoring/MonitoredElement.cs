/*
 * Base for monitoring values: it stores application, parameter and integer value, and subclasses
 * fill the protected Type label that ToString prints alongside them.
 */
using System;

namespace FentaTo.Monitoring
{
    public abstract class MonitoredElement
    {
        public string Application { get; set; }
        public string Parameter { get; set; }
        public int Value { get; set; }
        protected string Type { get; set; }

        private MonitoredElement() {}

        public MonitoredElement(string application, string parameter, int value)
        {
            Application = application;
            Parameter = parameter;
            Value = value;
        }

        public string Serialize()
        {
            return "";
        }

        public void Deserialize()
        {
        }

        public override string ToString()
        {
            // E.g. a set of 7 gives "MonitoredElement[ Application=app, Parameter=p, Value=7,
            // Type=Set]".
            return string.Format("MonitoredElement[ Application={0}, Parameter={1}, Value={2}, Type={3}]", Application, Parameter, Value, Type);
        }
    }
}

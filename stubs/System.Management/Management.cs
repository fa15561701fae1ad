/*
 * STAND-IN for Windows Management Instrumentation (WMI). WMI is part of Windows and is not rebuilt
 * here, and Mono's own System.Management throws NotImplementedException for every query. This
 * assembly holds only what MasterInfo calls, and MasterInfo is built against it where the
 * framework's System.Management is not usable (not on Windows).
 *
 * It answers from an XML file of instances whose path the environment variable WMI_INSTANCES_FILE
 * names (no instances while it is unset): one element per instance, named by its WMI class, with
 * its properties as attributes, for example
 *   <Instances><Win32_Printer Name="DS80" PortName="USB001" PrinterStatus="3" /></Instances>
 * It evaluates "SELECT * FROM <class>" with an optional "WHERE <property> LIKE '<pattern>'"
 * (% wildcards, any case, \\ and \' escapes). A property an instance lacks is null, as WMI's null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private static readonly Regex Wql = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s+LIKE\s+'((?:[^'\\]|\\.)*)')?\s*$", RegexOptions.IgnoreCase);
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match match = Wql.Match(query);
            if (!match.Success)
            {
                throw new ArgumentException("Invalid query: " + query);
            }
            string file = Environment.GetEnvironmentVariable("WMI_INSTANCES_FILE");
            IEnumerable<ManagementObject> instances = (file == null ? Enumerable.Empty<XElement>() : XDocument.Load(file).Root.Elements())
                .Where(e => string.Equals(e.Name.LocalName, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                .Select(e => new ManagementObject(e));
            if (match.Groups[2].Success)
            {
                Regex like = Like(match.Groups[3].Value);
                instances = instances.Where(o => o[match.Groups[2].Value] is string value && like.IsMatch(value));
            }
            return new ManagementObjectCollection(instances.ToList());
        }

        /// <summary>Turns a WQL LIKE pattern into a regular expression of the whole value.</summary>
        private static Regex Like(string pattern)
        {
            StringBuilder regex = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '%')
                {
                    regex.Append(".*");
                }
                else
                {
                    // A backslash escapes the next character.
                    if (pattern[i] == '\\' && i + 1 < pattern.Length)
                    {
                        i++;
                    }
                    regex.Append(Regex.Escape(pattern[i].ToString()));
                }
            }
            return new Regex(regex.Append("$").ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly XElement instance;

        internal ManagementObject(XElement instance)
        {
            this.instance = instance;
        }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public List<PropertyData> Properties
        {
            get { return instance.Attributes().Select(a => new PropertyData(a.Name.LocalName, a.Value)).ToList(); }
        }

        public object GetPropertyValue(string propertyName)
        {
            XAttribute property = instance.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, propertyName, StringComparison.OrdinalIgnoreCase));
            return property == null ? null : property.Value;
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}

// Stand-in for the Configuration Manager provider library and its site server, which can't be had
// here. A site is a folder of site data: the folder named by the environment variable
// SMS_STUB_SITES holds one subfolder per server name, and that one file per WMI class, such as
// SMS_Collection.csv, whose first line names the properties and each further line is an instance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    /// <summary>
    /// Stand-in: named values handed to a connection manager
    /// </summary>
    public class SmsNamedValuesDictionary : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Stand-in: a query's results, which enumerate as one result object per instance, or one
    /// instance, whose indexer gives a property, or a property, whose text is StringValue
    /// </summary>
    public class IResultObject : IEnumerable
    {
        private readonly IEnumerable<IResultObject> instances;
        private readonly IDictionary<string, string> properties;

        public IResultObject(IEnumerable<IResultObject> instances)
        {
            this.instances = instances;
        }

        public IResultObject(IDictionary<string, string> properties)
        {
            this.properties = properties;
        }

        public String StringValue { get; private set; }

        public IResultObject this[string propertyName]
        {
            get { return new IResultObject(properties) { StringValue = properties[propertyName] }; }
        }

        public IEnumerator GetEnumerator()
        {
            return instances.GetEnumerator();
        }
    }
}

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    /// <summary>
    /// Stand-in: connects to a site server of the site data folder, until disposed
    /// </summary>
    public class WqlConnectionManager : IDisposable
    {
        public WqlConnectionManager(SmsNamedValuesDictionary namedValues)
        {
        }

        public WqlQueryProcessor QueryProcessor { get; private set; }

        public bool Connect(string server)
        {
            string siteFolder = Path.Combine(Environment.GetEnvironmentVariable("SMS_STUB_SITES") ?? "", server ?? "");
            if (String.IsNullOrEmpty(server) || !Directory.Exists(siteFolder))
            {
                throw new InvalidOperationException("Could not connect to the site server '" + server + "'.");
            }
            QueryProcessor = new WqlQueryProcessor(siteFolder);
            return true;
        }

        public void Dispose()
        {
            QueryProcessor = null;
        }
    }

    /// <summary>
    /// Stand-in: runs "Select property, ... from Class" against the class's file in the site folder
    /// </summary>
    public class WqlQueryProcessor
    {
        private readonly string siteFolder;

        public WqlQueryProcessor(string siteFolder)
        {
            this.siteFolder = siteFolder;
        }

        public IResultObject ExecuteQuery(string query)
        {
            Match match = Regex.Match(query, @"^\s*select\s+(.+?)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            string classFile = Path.Combine(siteFolder, match.Groups[2].Value + ".csv");
            if (!match.Success || !File.Exists(classFile))
            {
                throw new InvalidOperationException("Invalid query: " + query);
            }
            string[] lines = File.ReadAllLines(classFile).Where(line => line.Trim() != "").ToArray();
            List<string> header = lines[0].ToLowerInvariant().Split(',').Select(name => name.Trim()).ToList();
            string[] selected = match.Groups[1].Value.Split(',').Select(name => name.Trim()).ToArray();
            int[] columns = selected.Select(name => header.IndexOf(name.ToLowerInvariant())).ToArray();
            if (columns.Contains(-1))
            {
                throw new InvalidOperationException("Invalid property in query: " + query);
            }
            return new IResultObject(lines.Skip(1).Select(line => line.Split(',')).Select(values => new IResultObject(
                Enumerable.Range(0, selected.Length).ToDictionary(i => selected[i], i => values[columns[i]].Trim(), StringComparer.OrdinalIgnoreCase))).ToList());
        }
    }
}

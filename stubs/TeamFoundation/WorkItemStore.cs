/*
 * Stand-in for the Team Foundation Server client and server: the work item store reads its field
 * definitions and work items from an XML data file, WorkItems.xml beside the program or the file
 * that the environment variable TFS_STANDIN_DATA names, and a saved work item is written back there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Client;

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    public enum QueryType
    {
        List,
        OneHop,
        Tree
    }

    public enum SortType
    {
        Ascending,
        Descending
    }

    public class WorkItemStore
    {
        internal readonly string DataFile;
        internal readonly List<WorkItem> Items;

        internal WorkItemStore(TfsTeamProjectCollection collection)
        {
            TeamProjectCollection = collection;
            DataFile = Environment.GetEnvironmentVariable("TFS_STANDIN_DATA")
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WorkItems.xml");
            XElement root = XDocument.Load(DataFile).Root;
            FieldDefinitions = new FieldDefinitionCollection();
            foreach (XElement field in root.Elements("FieldDefinition"))
                FieldDefinitions.Add(new FieldDefinition((string)field.Attribute("name"), (string)field.Attribute("refname"), (bool?)field.Attribute("required") == true));
            Items = root.Elements("WorkItem").Select(element => new WorkItem(this, element)).ToList();
        }

        public TfsTeamProjectCollection TeamProjectCollection { get; private set; }

        public FieldDefinitionCollection FieldDefinitions { get; private set; }

        public WorkItem GetWorkItem(int id)
        {
            WorkItem workItem = Items.Find(item => item.Id == id);
            // A missing id throws ArgumentException in this stub, whereas the real
            // WorkItemStore.GetWorkItem throws DeniedOrNotExistException.
            if (workItem == null)
                throw new ArgumentException("Work item " + id + " does not exist.");
            return workItem;
        }
    }

    public class FieldDefinition
    {
        internal FieldDefinition(string name, string referenceName, bool isRequired)
        {
            Name = name;
            ReferenceName = referenceName;
            IsRequired = isRequired;
        }

        public string Name { get; private set; }

        public string ReferenceName { get; private set; }

        internal bool IsRequired { get; private set; }
    }

    public class FieldDefinitionCollection : Collection<FieldDefinition>
    {
        internal FieldDefinition this[string referenceName]
        {
            get { return this.FirstOrDefault(field => string.Equals(field.ReferenceName, referenceName, StringComparison.OrdinalIgnoreCase)); }
        }

        public new bool Contains(FieldDefinition fieldDefinition)
        {
            return this[fieldDefinition.ReferenceName] != null;
        }
    }

    public class WorkItemType
    {
        internal WorkItemType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class WorkItem
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<int> Links;

        internal WorkItem(WorkItemStore store, XElement element)
        {
            Store = store;
            Id = (int)element.Attribute("id");
            Type = new WorkItemType((string)element.Attribute("type"));
            Values["System.Id"] = Id.ToString();
            Values["System.WorkItemType"] = Type.Name;
            foreach (XElement field in element.Elements("Field"))
                Values[(string)field.Attribute("refname")] = field.Value;
            Links = element.Elements("Link").Select(link => (int)link.Attribute("id")).ToList();
        }

        public int Id { get; private set; }

        public WorkItemType Type { get; private set; }

        public WorkItemStore Store { get; private set; }

        /// <summary>The id and the type come from the item's attributes in the data file and are not edited.</summary>
        internal static bool IsReadOnly(string referenceName)
        {
            return referenceName == "System.Id" || referenceName == "System.WorkItemType";
        }

        internal string this[string referenceName]
        {
            get { string value; return Values.TryGetValue(referenceName, out value) ? value : null; }
        }

        public void Save()
        {
            foreach (FieldDefinition field in Store.FieldDefinitions)
            {
                // Only the required flag is checked here, and a failure throws
                // InvalidOperationException; the real WorkItem.Save validates the item against its
                // field rules and throws ValidationException.
                if (field.IsRequired && string.IsNullOrWhiteSpace(this[field.ReferenceName]))
                    throw new InvalidOperationException("Work item " + Id + " cannot be saved: the field " + field.Name + " is required.");
            }

            XDocument document = XDocument.Load(Store.DataFile);
            XElement element = document.Root.Elements("WorkItem").First(item => (int)item.Attribute("id") == Id);
            element.Elements("Field").Remove();
            element.AddFirst(Values.Where(value => !IsReadOnly(value.Key))
                .Select(value => new XElement("Field", new XAttribute("refname", value.Key), value.Value)));
            document.Save(Store.DataFile);
        }
    }
}

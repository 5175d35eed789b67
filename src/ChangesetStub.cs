/*
 * Holds a changeset id and its changed files; the file list exists from construction and is filled
 * through Files, which has no setter.
 */
using System.Collections.Generic;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace WorkItemVisualization
{
    public class ChangesetStub
    {
        public int ID { get; set; }
        List<FileChangeInfo> _files = new List<FileChangeInfo>();
        public List<FileChangeInfo> Files { get { return _files; } }
    }
}

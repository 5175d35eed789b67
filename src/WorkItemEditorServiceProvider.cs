/*
 * Lets a hosted work item form open linked items inside the same editor window. The provider
 * answers requests for IClientLinking with a linker bound to the window, and the linker turns an
 * artifact URI into a work item id and asks the window to show it.
 */
using System;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;

namespace WorkItemVisualization
{
    class WorkItemEditorServiceProvider : IServiceProvider
    {
        WorkItemWindow _workItemWindow;
        public WorkItemEditorServiceProvider(WorkItemWindow workItemWindow)
        {
            _workItemWindow = workItemWindow;
        }

        public object GetService(Type serviceType)
        {
            // Every other service type gets null, and each request builds a new linker.
            if (serviceType == typeof(IClientLinking))
                return new WorkItemEditorClientLinking(_workItemWindow);
            return null;
        }

        internal class WorkItemEditorClientLinking : IClientLinking
        {
            WorkItemWindow _workItemEditor;

            internal WorkItemEditorClientLinking(WorkItemWindow workItemEditor)
            {
                _workItemEditor = workItemEditor;
            }

            public bool ExecuteDefaultAction(string artifactUri, string contextInfo)
            {
                //Convert the uri provided to an artifact ID and use the tool 
                //specific Id, which is the unique work item Id.

                Microsoft.TeamFoundation.ArtifactId artId = Microsoft.TeamFoundation.LinkingUtilities.DecodeUri(artifactUri);

                _workItemEditor.ShowWorkItem(Convert.ToInt32(artId.ToolSpecificId));

                // Returning true reports the link as handled; a non-numeric tool-specific id makes
                // Convert.ToInt32 throw before this line.
                return true;
            }
        }
    }
}

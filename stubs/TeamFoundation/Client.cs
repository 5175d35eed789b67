/*
 * Stand-in for the Team Foundation Server client and server: a project collection that serves the
 * work item store of the sample data file, and web access links computed from the collection URI.
 */
using System;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.Client
{
    public class TfsTeamProjectCollection
    {
        WorkItemStore _store;

        public TfsTeamProjectCollection(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        public T GetService<T>()
        {
            if (typeof(T) == typeof(WorkItemStore))
                return (T)(object)(_store ?? (_store = new WorkItemStore(this)));
            if (typeof(T) == typeof(TswaClientHyperlinkService))
                return (T)(object)new TswaClientHyperlinkService(Uri);
            return default(T);
        }
    }

    public class TswaClientHyperlinkService
    {
        readonly string _homeUrl;

        internal TswaClientHyperlinkService(Uri collectionUri)
        {
            _homeUrl = collectionUri.ToString().TrimEnd('/') + "/web";
        }

        public Uri GetHomeUrl()
        {
            return new Uri(_homeUrl);
        }

        public Uri GetWorkItemEditorUrl(int workItemId)
        {
            return new Uri(_homeUrl + "/UI/Pages/WorkItems/WorkItemEdit.aspx?id=" + workItemId);
        }

        public Uri GetChangesetDetailsUrl(int changesetId)
        {
            return new Uri(_homeUrl + "/UI/Pages/Scc/ViewChangeset.aspx?changeset=" + changesetId);
        }
    }
}

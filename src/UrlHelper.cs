/*
 * Builds links to a work item store's collection in two forms: test manager URLs, which swap the
 * collection URI's http or https scheme for mtm and add a project and item path, and web access
 * URLs, which come from the collection's TswaClientHyperlinkService. Every mtm method starts from
 * GetBaseMtmUrl. The two base-URL methods for web access return strings that end in a {0}
 * placeholder, which the caller fills with an id.
 */
using System;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.Client;

namespace WorkItemVisualization
{
    static class UrlHelper
    {
        internal static string GetBaseMtmUrl(WorkItemStore wis)
        {
            string mtmUrl = string.Empty;

            if (wis.TeamProjectCollection.Uri.Scheme.ToLowerInvariant() == "http")
            {
                mtmUrl = wis.TeamProjectCollection.Uri.ToString().Replace("http", "mtm");
            }
            else
            {
                if (wis.TeamProjectCollection.Uri.Scheme.ToLowerInvariant() == "https")
                {
                    mtmUrl = wis.TeamProjectCollection.Uri.ToString().Replace("https", "mtm");
                }
            }

            return mtmUrl;
        }

        internal static string GetMtmWorkItemUrl(WorkItemStore wis, int workItemId, string projectName)
        {
            string mtmUrl = GetBaseMtmUrl(wis);

            return mtmUrl + string.Format("/p:{0}/testing/testcase/open?id={1}", projectName, workItemId);
        }

        internal static string GetMtmTestPlanUrl(WorkItemStore wis, int planId, string projectName)
        {
            string mtmUrl = GetBaseMtmUrl(wis);

            return mtmUrl + string.Format("/p:{0}/testing/testplan/connect?id={1}", projectName, planId);
        }

        internal static string GetMtmTestRunUrl(WorkItemStore wis, int runId, string projectName)
        {
            string mtmUrl = GetBaseMtmUrl(wis);

            return mtmUrl + string.Format("/p:{0}/testing/testrun/open?id={1}", projectName, runId);
        }

        internal static string GetMtmTestResultsUrl(WorkItemStore wis, int runRelativeId, int resultId, string projectName)
        {
            string mtmUrl = GetBaseMtmUrl(wis);

            // The result id fills the id query value and the run-relative id fills runid, which is
            // the reverse of the parameter order.
            return mtmUrl + string.Format("/p:{0}/testing/testresult/open?id={1}&runid={2}", projectName, resultId, runRelativeId);
        }

        internal static Uri GetTWAWorkItemUrl(WorkItemStore wis, int workItemId)
        {
            TswaClientHyperlinkService tfsUrlService = wis.TeamProjectCollection.GetService<TswaClientHyperlinkService>();
            return tfsUrlService.GetWorkItemEditorUrl(workItemId);
        }

        internal static Uri GetTWAChangesetUrl(WorkItemStore wis, int changesetId)
        {
            TswaClientHyperlinkService tfsUrlService = wis.TeamProjectCollection.GetService<TswaClientHyperlinkService>();
            return tfsUrlService.GetChangesetDetailsUrl(changesetId);
        }

        /// <summary>
        /// The returned string is a format pattern, and callers supply the changeset id with
        /// string.Format.
        /// </summary>
        internal static string GetTWAChangesetBaseUrl(WorkItemStore wis)
        {
            string url = GetTWABaseUrl(wis);
            url += @"/UI/Pages/Scc/ViewChangeset.aspx?changeset={0}";
            return url;
        }

        internal static string GetTWAWorkItemBaseUrl(WorkItemStore wis)
        {
            string url = GetTWABaseUrl(wis);
            url += @"/UI/Pages/WorkItems/WorkItemEdit.aspx?id={0}";
            return url;
        }

        static string GetTWABaseUrl(WorkItemStore wis)
        {
            TswaClientHyperlinkService tfsUrlService = wis.TeamProjectCollection.GetService<TswaClientHyperlinkService>();
            return tfsUrlService.GetHomeUrl().ToString();
        }
    }
}

/*
 * Checks the links built for Microsoft Test Manager and for web access. Every expected link keeps
 * the host, port and path of the collection URL the store was created from. The Test Manager links
 * replace the scheme with mtm and add a p:{project}/testing path.
 */
using System;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Xunit;

namespace WorkItemVisualization.Tests
{
    public class UrlHelperTests
    {
        static WorkItemStore Store(string collectionUrl)
        {
            return new TfsTeamProjectCollection(new Uri(collectionUrl)).GetService<WorkItemStore>();
        }

        [Theory]
        [InlineData("http://localhost:8080/tfs/DefaultCollection")]
        [InlineData("https://localhost:8443/tfs/DefaultCollection")]
        public void MtmUrlsSwapTheSchemeAndAddTheProjectPath(string collectionUrl)
        {
            WorkItemStore store = Store(collectionUrl);
            // The expected port follows the collection URL, so the http and https cases each
            // compare against their own address.
            string port = collectionUrl.StartsWith("https") ? "8443" : "8080";

            Assert.Equal("mtm://localhost:" + port + "/tfs/DefaultCollection/p:Fabrikam/testing/testcase/open?id=3",
                UrlHelper.GetMtmWorkItemUrl(store, 3, "Fabrikam"));
            // Test plans use the connect action, while test cases and test runs use open.
            Assert.Equal("mtm://localhost:" + port + "/tfs/DefaultCollection/p:Fabrikam/testing/testplan/connect?id=7",
                UrlHelper.GetMtmTestPlanUrl(store, 7, "Fabrikam"));
            Assert.Equal("mtm://localhost:" + port + "/tfs/DefaultCollection/p:Fabrikam/testing/testrun/open?id=9",
                UrlHelper.GetMtmTestRunUrl(store, 9, "Fabrikam"));
        }

        [Fact]
        public void MtmTestResultUrlTakesTheResultIdAsIdAndTheRunRelativeIdAsRunId()
        {
            // The arguments are passed as run 12, then result 100000. The result goes into id and
            // the run into runid.
            Assert.Equal("mtm://localhost:8080/tfs/DefaultCollection/p:Fabrikam/testing/testresult/open?id=100000&runid=12",
                UrlHelper.GetMtmTestResultsUrl(Store("http://localhost:8080/tfs/DefaultCollection"), 12, 100000, "Fabrikam"));
        }

        [Fact]
        public void WebAccessUrlsAndBaseUrlPatternsComeFromTheCollection()
        {
            WorkItemStore store = Store("http://localhost:8080/tfs/DefaultCollection");
            // The web access root is the collection URL with /web appended.
            string home = "http://localhost:8080/tfs/DefaultCollection/web";

            Assert.Equal(new Uri(home + "/UI/Pages/WorkItems/WorkItemEdit.aspx?id=4"), UrlHelper.GetTWAWorkItemUrl(store, 4));
            Assert.Equal(new Uri(home + "/UI/Pages/Scc/ViewChangeset.aspx?changeset=21"), UrlHelper.GetTWAChangesetUrl(store, 21));
            // The base URLs are format strings whose {0} placeholder takes the id. Formatting one
            // with 4 or 21 must give the same text as the matching Uri's ToString.
            Assert.Equal(UrlHelper.GetTWAWorkItemUrl(store, 4).ToString(), string.Format(UrlHelper.GetTWAWorkItemBaseUrl(store), 4));
            Assert.Equal(UrlHelper.GetTWAChangesetUrl(store, 21).ToString(), string.Format(UrlHelper.GetTWAChangesetBaseUrl(store), 21));
        }
    }
}

/*
 * Holds a test plan's ID, name and URL plus a list of its test runs; the list starts empty and can
 * be added to but not replaced.
 */
using System.Collections.Generic;
using Microsoft.TeamFoundation.TestManagement.Client;

namespace WorkItemVisualization
{
    public class TestPlanInfo
    {
        public int TestPlanID { get; set; }

        public string TestPlanName { get; set; }

        public List<TestRunStub> TestRuns { get { return _testRuns; } }

        public string Url { get; set; }

        private List<TestRunStub> _testRuns = new List<TestRunStub>();
    }
}

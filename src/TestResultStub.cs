using Microsoft.TeamFoundation.TestManagement.Client;

namespace WorkItemVisualization
{
    /// <summary>
    /// A stub class to hold the basic information needed to refer to a TestResult. We can
    /// use this class to hold a TestResult without having to pollute the whole visualization 
    /// with knowledge of TFS clients.
    /// </summary>
    public class TestResultStub
    {
        public int TestCaseID { get; set; }

        public int TestResultID { get; set; }

        public int TestRunID { get; set; }

        public TestPlanInfo TestPlan { get; set; }

        public TestOutcome Outcome { get; set; }

        public string Url { get; set; }
    }
}

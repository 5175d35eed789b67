/*
 * Holds a test run's ID and URL.
 */
namespace WorkItemVisualization
{
    public class TestRunStub
    {
        public int ID { get; set; }

        public string Url { get; set; }
    }
}

/*
 * Declares four named enum values; by default they map to integers zero through three, in
 * declaration order.
 */
namespace WorkItemVisualization
{
    public enum UrlType
    {
        WorkItem,
        TestPlan,
        TestRun,
        TestResult,
    }
}

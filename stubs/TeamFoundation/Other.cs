/*
 * Stand-in for the Team Foundation Server client: the version control and test management types
 * that the program's data classes hold. No member of them is called.
 */
namespace Microsoft.TeamFoundation.VersionControl.Client
{
    public class FileChangeInfo
    {
    }
}

namespace Microsoft.TeamFoundation.TestManagement.Client
{
    public enum TestOutcome
    {
        Unspecified,
        Passed,
        Failed
    }
}

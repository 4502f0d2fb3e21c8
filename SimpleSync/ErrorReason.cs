/*
 * Why a path is reported, numbered 0 to 5 in order.
 */
namespace SimpleSync
{
    public enum ErrorReason
    {
        ExpectedFile = 0,
        ExpectedDirectory,
		SystemFile,
        Aborted,
        AccessDenied,
		Excluded
    }
}

/*
 * Records a path together with the ErrorReason it was reported for, and maps each reason to a
 * message for display. ReasonToString has a message for all six named reasons and throws a plain
 * Exception for any other value, such as an integer cast to ErrorReason.
 */
using System;

namespace SimpleSync
{
    internal class Error
    {
        private ErrorReason _reason = default( ErrorReason );
        private string _path = string.Empty;

        public Error( string path,	ErrorReason reason )
        {
            _path = path;
            _reason = reason;
        }

        public string Path { get { return _path; } }
        public ErrorReason Reason { get { return _reason; } }

        public static string ReasonToString( ErrorReason r )
        {
            switch( r )
            {
                case ErrorReason.ExpectedFile:
                    return "File skipped. File/Directory mismatch (expected a file).";

                case ErrorReason.ExpectedDirectory:
                    return "File skipped. File/Directory mismatch (expected a directory).";

                case ErrorReason.SystemFile:
                    // This message lists the directory names that are skipped, but this class only
                    // reports the reason and tests no paths itself.
                    return "File skipped. 'RECYCLER', '$Recycle.Bin' and 'System Volume Information' directories are ignored.";

                case ErrorReason.Aborted:
                    return "Abort button was pressed.";

                case ErrorReason.AccessDenied:
                    return "Access denied";
                
				case ErrorReason.Excluded:
                    return "File was on the exclusion list.";

				default:
                    throw new Exception( string.Format( "Unknown ErrorReason encountered: {0}", r.ToString() ) );
            }
        }
    }
}

/*
 * Describes one planned copy between sides A and B as a path, a direction and a method, with
 * static helpers that turn the direction and method enums into display text and colours. The arrow
 * labels are built once in the static constructor, so DirectionToString hands back the same two
 * cached strings on every call. Each helper switches on its enum and throws a plain Exception for
 * any value outside the named members, such as an integer cast to the enum.
 */
using System;
using System.Text;
using System.Drawing;

namespace SimpleSync
{
    internal class Action
    {
        private ActionDirection _direction = default( ActionDirection );
        private ActionMethod _method = default( ActionMethod );
        
		/// <summary>
		/// Filled by the static constructor with "A → B" and "A ← B".
		/// </summary>
		private static string _a_to_b    = string.Empty;
		private static string _b_to_a    = string.Empty;

		static Action()
		{
			StringBuilder arrow = new StringBuilder();

			arrow.Append( "A " );
			// U+2192 is the rightward arrow and U+2190 below is the leftward one; the second label
			// uses a new builder because the first still holds the A-to-B text.
			arrow.Append( '\u2192' );
			arrow.Append( " B" );
			_a_to_b = arrow.ToString();
			

			arrow = new StringBuilder();
            arrow.Append( "A " );
            arrow.Append( '\u2190' );
            arrow.Append( " B" );
			_b_to_a = arrow.ToString();
        }

        private string _path = string.Empty;

		public Action( string path, ActionDirection d, ActionMethod m )
        {
            _path      = path;
            _direction = d;
            _method    = m;
        }

        public string Path { get { return _path; } }
        public ActionDirection Direction { get { return _direction; } }
        public ActionMethod Method { get { return _method; } }

        public static string DirectionToString( ActionDirection dir )
        {
            switch( dir )
            {
                case ActionDirection.AToB:
                    return _a_to_b;

                case ActionDirection.BToA:
                    return _b_to_a;

                default:
                    throw new Exception( string.Format( "Unknown ActionDirectin encountered: {0}", dir.ToString() ) );
            }
        }

        public static Color MethodToColor( ActionMethod method )
        {
            switch( method )
            {
                case ActionMethod.Create: 	    return Color.Green;
                case ActionMethod.OverWrite:	return Color.Red;
                default:
                    throw new Exception( string.Format( "Unknown action encountered: {0}", method ) );
            }
        }

	    /// <summary>
	    /// Long form of the reason, e.g. Create gives "Does not exist".
	    /// </summary>
	    public static string MethodToString( ActionMethod method )
	    {
		    switch( method )
		    {
			    case ActionMethod.Create:
					return "Does not exist";

			    case ActionMethod.OverWrite:
					return "File is newer";

			    default:
					throw new Exception( string.Format( "Unknown action encountered: {0}", method ) );
		    }
	    }

		/// <summary>
		/// Short verb phrase, e.g. OverWrite gives "copied over".
		/// </summary>
		public static string MethodToStringShort( ActionMethod method )
		{
			switch( method )
			{
				case ActionMethod.Create:
					return "copied to";

				case ActionMethod.OverWrite:
					return "copied over";

				default:
					throw new Exception( string.Format( "Unknown action encountered: {0}", method ) );
			}
		}
	}
}

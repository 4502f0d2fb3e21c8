/*
 * Read-only generic pair; ExcludeList keeps each pattern with its regex flag in one.
 */
namespace SimpleSync
{
	public class Pair<T1, T2>
	{
		private T1 _first = default( T1 );
		private T2 _second = default( T2 );
		
		public Pair( T1 t1, T2 t2 )
		{
			_first = t1;
			_second = t2; 
		}
		
		public T1 First { get { return _first; } }
		public T2 Second { get { return _second; } }
	}
}

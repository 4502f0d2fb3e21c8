/*
 * Decides whether a name is excluded by checking it against patterns, each flagged as plain text
 * or regular expression. Exclude builds two caches on first use, one of plain strings and one of
 * compiled Regex objects; Add and the Patterns setter discard both so the next Exclude rebuilds
 * them. A plain pattern must equal the name exactly and case-sensitively, while a regex matches
 * anywhere in the name unless anchored.
 */
using System;
using System.Collections.Generic;

using System.Text.RegularExpressions;

namespace SimpleSync
{
	public class ExcludeList
	{
		List<Pair<string, bool>> _patterns = new List<Pair<string, bool>>();

		List<string> _simple_patterns_cache = null;
		List<Regex> _regex_patterns_cache = null;
		
		public List<Pair<string, bool>> Patterns
		{ 
			get { return _patterns; }
			set { _patterns = value; ClearCache(); }
		}
		
		public ExcludeList() { }

		void ClearCache()
		{
			if( _simple_patterns_cache != null )
			{
				_simple_patterns_cache.Clear();
				_simple_patterns_cache = null;
			}

			if( _regex_patterns_cache != null )
			{
				_regex_patterns_cache.Clear();
				_regex_patterns_cache = null;
			}
		}
		
		public void FillCache()
		{
			_simple_patterns_cache = new List<string>();
			_regex_patterns_cache = new List<Regex>();

			foreach( Pair<string, bool> p in _patterns )
			{
				if( p.Second == true )
				{
					// An invalid pattern throws ArgumentException here, on the first Exclude after
					// it was added, not in Add.
					_regex_patterns_cache.Add( new Regex( p.First ) );
				}
				else
				{
					_simple_patterns_cache.Add( p.First );
				}
			}
		}
		
		public void Add( string pattern, bool isRegex )
		{
			ClearCache();
			_patterns.Add( new Pair<string, bool>( pattern, isRegex ) );
		}

		public bool Exclude( string name )
		{
			// fill the cache if it's empty; the lock keeps a second thread from reading it while the
			// first is still filling it
			lock( _patterns )
			{
				// FillCache sets both lists, so testing one is enough.
				if( _regex_patterns_cache == null ) FillCache();
			}
			
			foreach( string p in _simple_patterns_cache )
			{
				if( p.Equals( name ) ) return true;
			}
			
			foreach( Regex r in _regex_patterns_cache )
			{
				if( r.IsMatch( name ) ) return true;
			}
			
			return false;
		}
	}
}

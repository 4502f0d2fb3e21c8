/*
 * A node of a file-system tree that wraps one FileSystemInfo and, when built with the second
 * constructor, a list of child nodes sorted by their string keys. Children stays null when the
 * first constructor is used.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleSync
{
    internal class FileSystemInfoTree
    {
        private System.IO.FileSystemInfo _info = null;
        private SortedList<string, FileSystemInfoTree> _children = null;

        public FileSystemInfoTree( FileSystemInfo info )
        {
			_info = info;
		}

        public FileSystemInfoTree( FileSystemInfo info, SortedList<string, FileSystemInfoTree> children )
        {
			_info = info;
			_children = children;
		}

        public FileSystemInfo FileSystemInfo { get { return _info; } }

        /// <summary>
        /// True when the Directory attribute bit is set, whatever other attributes come with it.
        /// </summary>
        public bool IsDirectory { get { return ( _info.Attributes & FileAttributes.Directory ) > 0; } }

        public SortedList<string, FileSystemInfoTree> Children { get { return _children; } }
	}
}

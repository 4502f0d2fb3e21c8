/*
 * Holds one immutable profile entry: its path, a flag Backup always sets false, and a kind
 * matching Backup's FOLDER (0) or FILE (1).
 */
using System;

namespace FileBackup
{
	public class BackupInfo
	{
		private string iName;
		private bool iStatus;
		private int iType;
		
		public BackupInfo(string name, bool state, int type)
		{
			iName = name;
			iStatus = state;
			iType = type;
		}
	
		public string Name
		{
			get { return iName;}
		}
		public bool Backup
		{
			get { return iStatus;}
		}
		public int Type
		{
			get { return iType;}
		}
	}
}

/*
 * Declares the handler delegates for Backup's progress, status and error events, and the immutable
 * argument types for progress and status.
 */
using System;

namespace FileBackup
{
	//Delegates
	public delegate void ProgressEventHandler(object sender, ProgressEventParams e);
	public delegate void StatusEventHandler(object sender, StatusEventParams e);
	public delegate void ErrorEventHandler(object sender, ErrorEventParams e);

	//EventArgs
	public class ProgressEventParams : EventArgs
	{
		private readonly bool pEvent;

		public ProgressEventParams(bool pEvent)
		{
			this.pEvent = pEvent;
		}

		/// <summary>
		/// Backup always passes true (its BACKUP constant), once for each file just before it is
		/// copied.
		/// </summary>
		public bool ProgressEvent
		{
			get {return pEvent;}
		}
	}

	public class StatusEventParams : EventArgs
	{
		private readonly int panel;

		private readonly string text;

		public StatusEventParams(int panel, string text)
		{
			this.panel = panel; this.text = text;
		}

		/// <summary>
		/// Backup uses 2 with a path for the current item and 1 with a phase message.
		/// </summary>
		public int Panel
		{
			get {return panel;}
		}
		public string Text
		{
			get {return text;}
		}
	}

}

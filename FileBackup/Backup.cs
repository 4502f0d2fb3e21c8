using System;
using System.IO;
using System.Collections;
using System.Diagnostics;

namespace FileBackup
{



	/// <summary>
	/// Runs one backup pass from the profile in the install folder, copying new or newer files and
	/// pruning destination copies whose sources are gone. Counters and the list are reset at the
	/// end of StartBackup so the instance can be reused.
	/// </summary>
	public class Backup
	{

		/// <summary>
		/// Type codes stored in BackupInfo.Type and used as switch labels in RecursiveCopy.
		/// </summary>
		private const int FOLDER = 0;
		private const int FILE = 1;
		private const bool BACKUP = true;
		private const bool NOBACKUP = false;

		private StreamWriter logFile;
		private StreamWriter bdiag;
		private StreamWriter ddiag;

		private	string iPath="";
		private string backupDest="";
		private int fileCount=0;
		private int errorCount=0;
		private	bool uInterface = false;

		private ArrayList backupList = new ArrayList();

		public Backup(string installPath)
		{
			iPath = installPath;
		}

    public Backup(string installPath, bool userInterface)
    {
			iPath = installPath;
			uInterface = userInterface;
    }

    public int BackupListCount {
      get {
        return backupList.Count;
      }
    }

		// ProgressEvent
		public event ProgressEventHandler ProgressEvent;

		protected virtual void OnProgressEvent(ProgressEventParams e)
		{
			
			if(ProgressEvent != null)
			{
				ProgressEvent(this, e);
			}
		}

		// StatusEvent
		public event StatusEventHandler StatusEvent;

		protected virtual void OnStatusEvent(StatusEventParams e)
		{
			
			if(StatusEvent != null)
			{
				StatusEvent(this, e);
			}
		}

		// ErrorEvent
		public event ErrorEventHandler ErrorEvent;

		protected virtual void OnErrorEvent(ErrorEventParams e)
		{
			 
			if(ErrorEvent != null)
			{
				ErrorEvent(this, e);
			}
		}

		public void StartBackup()
		{
			long start, finish, timeSec;
			long timeMin = 0;
			bool driveOffline=false;
			bool skipReport = false;
			if (!System.IO.Directory.Exists(iPath + "\\Diags")) {
			  System.IO.Directory.CreateDirectory(iPath + "\\Diags");
      }
		 	bdiag = new StreamWriter(iPath + "\\Diags\\Backup.diag");

			if (!System.IO.Directory.Exists(iPath + "\\Logs")) {
			  System.IO.Directory.CreateDirectory(iPath + "\\Logs");
      }
		  // Rotation must happen before the new writer opens BackupLog, or the previous run's log
		  // would be truncated before it is copied.
		  RotateLogs();
			logFile = new StreamWriter(iPath + "\\Logs\\BackupLog");


			logFile.WriteLine("Backup Status Report");
			logFile.WriteLine();
			logFile.WriteLine ("Backup Date: " + System.DateTime.Now);
			logFile.WriteLine();

			bdiag.WriteLine("Time before BackupFiles: " + System.DateTime.Now);
			bdiag.WriteLine();
			start = System.DateTime.Now.Ticks;
			// A true result means a drive was not found during copying; in that case pruning is
			// skipped, unless a user interface is attached.
			driveOffline = BackupFiles();
			bdiag.WriteLine();
			bdiag.WriteLine("Time after BackupFiles: " + System.DateTime.Now);

			if (driveOffline){
        if (uInterface){
          OnErrorEvent(new ErrorEventParams("The Destination Drive must be offline. Backup could not proceed."));
        }
        else {
				  logFile.WriteLine("The Destination Drive must be offline. Backup could not proceed.");
				  skipReport = true;
        }
      }

      // Without a DEST line there is nothing to prune or report, so the pass ends here.
      if (!skipReport && backupDest != "") {
        if (uInterface){
          OnStatusEvent(new StatusEventParams(2, ""));
				  OnStatusEvent(new StatusEventParams(1, "Deleting old files"));
        }
				DeleteOldDestFiles();

				bdiag.WriteLine("Time after DeleteOldDestFiles: " + System.DateTime.Now);
				logFile.WriteLine();
				logFile.WriteLine("Total Number of Files Backed Up: " + fileCount);
				logFile.WriteLine();

				finish = System.DateTime.Now.Ticks;
				// For example 125 seconds are logged as 2 minutes by integer division.
				timeSec = (finish - start)/TimeSpan.TicksPerSecond;
				if (timeSec < 60) {
					logFile.WriteLine("Backup run time: " + timeSec + " seconds");
        }
        else {
					timeMin = timeSec/60;
					logFile.WriteLine("Backup run time: " + timeMin + " minutes");
        }
				logFile.WriteLine();

				if (errorCount == 0)
					logFile.WriteLine("Backup completed successfully");
				else
				{
					logFile.WriteLine("Backup did not complete successfully");
					logFile.WriteLine();
					logFile.WriteLine ("There were " + errorCount + " files that were not backed up.");
					logFile.WriteLine ("NOTE:");
					logFile.WriteLine ("This was probably due to the files being being already open by " + 
						"another application.");
					logFile.WriteLine ("Before running FileBackup, please make sure all applications " +
						"are closed.");
				}

				bdiag.WriteLine("Time after Backup: " + System.DateTime.Now);
				bdiag.WriteLine("Start Ticks: " + start);
				bdiag.WriteLine("Finish Ticks: " + finish);
				bdiag.WriteLine("Seconds: " + timeSec);
				bdiag.WriteLine("Minutes: " + timeMin);
      }

      // Clearing the list and counters lets the next StartBackup reread the profile without
      // duplicating entries or carrying counts over.
      backupList.Clear (); 
			bdiag.Close();
			logFile.Close();
			logFile.Dispose();
			fileCount = 0;
			errorCount = 0;
		}

		/// <summary>
		/// Reads the profile into backupList and copies each entry. Returns true only when a copy
		/// hit a missing drive; a missing destination raises the error event (with a user interface)
		/// and returns false, and StartBackup then ends the pass without pruning.
		/// </summary>
		private bool BackupFiles()
		{
			
			string bkDir;
			string stringLine;
			Int32 pathDelimPos;
			bool copyError = false;

			//Open Backup Profile for reading
			StreamReader sr = new System.IO.StreamReader(iPath + "\\BkupProfile.bpf");


			while((stringLine = sr.ReadLine()) != null)
			{
				// "FOLDER: D:\MyFolder"
				pathDelimPos = stringLine.IndexOf(' ');
				// Everything after the first space is taken as the path, so paths may contain
				// spaces; a line with no space gives IndexOf -1 and the whole line becomes the
				// path.
				bkDir = stringLine.Substring(pathDelimPos+1, stringLine.Length-pathDelimPos-1);

				if (stringLine.StartsWith("FOLDER:"))
				{
					backupList.Add(new BackupInfo(bkDir, NOBACKUP, FOLDER));
					bdiag.WriteLine("backupList FOLDER ADD: " + bkDir);
				}


				if (stringLine.StartsWith("FILE:"))
				{
					backupList.Add(new BackupInfo(bkDir, NOBACKUP, FILE));
					bdiag.WriteLine("backupList FILE ADD: " + bkDir);
				}

				// A later DEST line overrides an earlier one.
				if (stringLine.StartsWith("DEST:"))
					backupDest = bkDir;
			}
			sr.Close();

			bdiag.WriteLine();

			if (backupDest != "")
			{
				foreach(BackupInfo bi in backupList)
				{
					copyError = RecursiveCopy(bi.Name, bi.Type);
					if (copyError)
					{
						// Stops the whole pass at the first missing drive so later entries are not
						// attempted.
						return true;
					}
				}
			}
			else
			{
				if (uInterface){
          OnErrorEvent(new ErrorEventParams("Backup Location not configured: A Backup cannot "
            + "be performed. Set the Backup Location, Save the Backup Profile and try again."));
        }
				return false;
			}
			return false;
		}


		/// <summary>
		/// Copies one folder tree or file into the same relative path under backupDest. Returns
		/// true only on DriveNotFoundException.
		/// </summary>
		private bool RecursiveCopy(string srcNode, int type)
		{

			string destPath;	
			string destDir;	
			Int32 pathBkSlashPos;
	
			bool destFileError = false;
			bool readOnly=false;
			bool copyError=false;

			//Strip off the C: or D:, etc of the source path
			destPath= srcNode.Remove(0,2);
			//Add the destination prefix to the destination path
			destPath = backupDest + destPath;


			try
			{
				switch (type)
				{

					case FOLDER:
						if (Directory.Exists(srcNode))
						{
							if (uInterface){
                OnStatusEvent(new StatusEventParams(2, srcNode));
              }

							// Check if the folder(directory) exists in the
							// destination drive, if not create the directory
							if (!System.IO.Directory.Exists(destPath)){
								System.IO.Directory.CreateDirectory(destPath);
              }


							try{

                string [] children = Directory.GetFileSystemEntries(srcNode);
								for (int i = 0; i < children.Length; i++)
								{
									string childNode = children[i];
									FileAttributes attr;

									attr = System.IO.File.GetAttributes(childNode);
									if ((attr & FileAttributes.Directory) == 0){
										type = FILE;
                  }
									else
									{
										type = FOLDER;
									}

									// The type parameter is reused here to hold the child's kind
									// before recursing.
									copyError = RecursiveCopy(childNode, type);
									if (copyError)
									{
										return true;
									}
								}
							}
							catch(AccessViolationException)
							{

							}
							catch (UnauthorizedAccessException)
							{

							}
							catch(Exception e)
							{
								bdiag.WriteLine("RecursiveCopy Exception: {0}", e.Message);
							}
						}
						break;

					case FILE:

						if (File.Exists(srcNode))
						{
							try
							{
								// Check if the file exists in
								// the destination drive and if it is older
								// than the file to be backed up
								if (System.IO.File.Exists(destPath))
								{
									bdiag.WriteLine("SRC: " + srcNode + "  DEST: " + destPath);
									FileInfo srcFileInfo = new FileInfo(srcNode);
									FileInfo destFileInfo = new FileInfo(destPath);

									bdiag.WriteLine("SRC Date: " + srcFileInfo.LastWriteTime +
										                "  DEST Date: " + destFileInfo.LastWriteTime);

									FileAttributes destFileAttributes = 
										File.GetAttributes(destPath);

									if (srcFileInfo.LastWriteTime > destFileInfo.LastWriteTime)
									{
										// Hidden or read-only targets are cleared first because
										// File.Copy with overwrite fails on a read-only
										// destination.
										if ((destFileAttributes & (FileAttributes.Hidden | 
                          FileAttributes.ReadOnly)) != 0)
										{	
											SetNormalFileAttribute(destPath);
											readOnly = true;
                    }

                    if (uInterface){
									    OnStatusEvent(new StatusEventParams(2, srcNode));
									    OnProgressEvent(new ProgressEventParams(BACKUP));
                    }


										// Only copies when the source is strictly newer, so equal
										// timestamps are left alone.
										System.IO.File.Copy(srcNode, destPath, true);
										logFile.WriteLine(srcNode);
										fileCount = fileCount + 1;
									}
									
									if (readOnly)
									{
										// Restores the destination's original attributes after the
										// overwrite.
										System.IO.File.SetAttributes(destPath, destFileAttributes);
										readOnly = false;
									}
								}
								else
								{
									//if the file doesn't exist, see if the directory exists
									//if it doesn't create it and then copy the file to it.
									pathBkSlashPos = destPath.LastIndexOf("\\");
									// Cuts at the last backslash to get the parent folder, e.g.
									// "E:\Data\a.txt" gives "E:\Data".
									destDir = destPath.Remove(pathBkSlashPos, 
										destPath.Length - pathBkSlashPos);

									if (!Directory.Exists(destDir))
									{
                      Directory.CreateDirectory(destDir);
                  }

                  if (uInterface){
									  OnStatusEvent(new StatusEventParams(2, srcNode));
									  OnProgressEvent(new ProgressEventParams(BACKUP));
                  }

									System.IO.File.Copy(srcNode, destPath);
									logFile.WriteLine(srcNode);
									fileCount = fileCount + 1;
								}
							}
							catch (System.IO.DriveNotFoundException)
							{
								// A missing drive goes on to the outer handler, which ends the pass.
								throw;
							}
							catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
							{
								// An IO failure, typically a locked file, or a refused copy is
								// counted and logged but does not stop the pass.
								copyError = true;
								errorCount = errorCount + 1;
							}
							catch(Exception e)
							{
								bdiag.WriteLine("RecursiveCopy Exception: {0}", e.Message);
								copyError = true;
								errorCount = errorCount + 1;
							}
							if (copyError)
							{
								logFile.WriteLine("COPY ERROR on File:  " + srcNode);
							}
						}
						break;
					default:
						break;


				}

			}
			catch (System.IO.DriveNotFoundException)
			{
				destFileError = true;
			}
			catch (System.IO.PathTooLongException)
			{
				logFile.WriteLine("COPY ERROR: Path too long:" + destPath);

			}

			return destFileError;
		}

		private void SetNormalFileAttribute(string file)
		{


			File.SetAttributes(file, FileAttributes.Normal);
		}



    /// <summary>
    /// Shifts BackupLog.1..3 up by one, dropping .4, then copies the current BackupLog to .1; the
    /// new BackupLog is written fresh by StartBackup.
    /// </summary>
    private void RotateLogs(){
			int i;
      //check IF Logs dir EXISTS - if yes - 
		  if (System.IO.Directory.Exists(iPath+"\\Logs")) {
			  //Rotate in new Logs
			  if (System.IO.File.Exists(iPath+"\\Logs\\BackupLog.4")) 
				  System.IO.File.Delete(iPath+"\\Logs\\BackupLog.4");
			  for (i=3; i>0; i--){
				  if (System.IO.File.Exists(iPath+"\\Logs\\BackupLog."+i)){
					  System.IO.File.Copy(iPath+"\\Logs\\BackupLog."+i, 
						  iPath+"\\Logs\\BackupLog."+(i+1));
					  System.IO.File.Delete(iPath+"\\Logs\\BackupLog."+i);
				  }
				  if (i == 1 && System.IO.File.Exists(iPath+"\\Logs\\BackupLog"))
					  System.IO.File.Copy(iPath+"\\Logs\\BackupLog", 
              iPath+"\\Logs\\BackupLog."+i);
			  }
		  }
    }
		/// <summary>
		/// Collects the distinct first characters of the profile paths, used as drive letters when
		/// checking whether a destination copy still has a source.
		/// </summary>
		private void DeleteOldDestFiles()
		{
			string driveLetter;
			bool existsDriveLetter = false;
			ArrayList driveLetters = new ArrayList();

			//Make a list of unique drives to backup
			ddiag = new StreamWriter(iPath + "\\Diags\\DeleteOldFiles.diag");
			ddiag.WriteLine("StartTime of DeleteOldFiles: " + System.DateTime.Now);

			foreach(BackupInfo bi in backupList)
			{
				driveLetter = bi.Name.Substring(0,1);
				foreach(string letter in driveLetters)
				{
					if (letter == driveLetter)
						existsDriveLetter = true;
				}
				if (!existsDriveLetter)
					driveLetters.Add(driveLetter);

				existsDriveLetter = false;
			}

			DirectoryInfo destDir = new DirectoryInfo(backupDest);

			// Call Recursive function to delete old files
			ProcessDestFiles(destDir, driveLetters);

			ddiag.WriteLine("EndTime of DeleteOldFiles: " + System.DateTime.Now);
			ddiag.Close();
		}

		/// <summary>
		/// Walks the destination tree. A file is deleted when its relative path is missing on every
		/// listed drive, so with several drives a file existing on one of them is kept.
		/// </summary>
		private void ProcessDestFiles(DirectoryInfo folder, ArrayList driveLetters)
		{
			string sRootPath;
			string sPathSub;
			FileInfo[] destFiles;

			try
			{
				ddiag.WriteLine("Folder: " + folder.FullName);
				destFiles = folder.GetFiles();
				ddiag.WriteLine("File Count: " + destFiles.Length);
				for (int i = 0; i < destFiles.Length; i++)
				{
					// Relative path after the destination prefix; the comparison path is built as
					// letter + ":\" + that remainder.
					sPathSub = destFiles[i].FullName.Remove(0, backupDest.Length);
					// The copy is kept while its source exists on any listed drive.
					bool sourceExists = false;
					foreach(string dletter in driveLetters)
					{
						sRootPath = dletter + ":\\" + sPathSub;
						if (File.Exists(sRootPath))
							sourceExists = true;
					}

					if (sourceExists == false)
					{
						if (File.Exists(destFiles[i].FullName) == true)
						{
							// Attributes are reset first so read-only copies can be deleted.
							SetNormalFileAttribute(destFiles[i].FullName);
							try{
								File.Delete(destFiles[i].FullName);
                }
                catch(UnauthorizedAccessException e1)
                {
                  EventLog.WriteEntry("Backup", "ERROR in ProcessDestFiles:  File Deletion:  " + e1.Message);
                }
                catch(IOException e2)
                {
                  EventLog.WriteEntry("Backup", "ERROR in ProcessDestFiles:  File Deletion:  " + e2.Message);
                }
							if (uInterface){
								OnStatusEvent(new StatusEventParams(2, destFiles[i].FullName));
                }
							ddiag.WriteLine("DEST File DELETED: " + destFiles[i].FullName);
						}
					}
				}


				// Subfolders are processed before the folder itself, so emptied children are gone
				// when this folder's emptiness is checked.
				DirectoryInfo [] folders = folder.GetDirectories();
				for (int i = 0; i < folders.Length; i++)
				{
					// Go deeper
					ProcessDestFiles(folders[i], driveLetters);
				}

				//Delete the dest directory if the corresponding directory in
				//none of the drives in the backup profile exists
				string dirSubPath = folder.FullName.Remove(0, backupDest.Length);
				bool sourceDirExists = false;
				foreach(string dletter in driveLetters)
				{
					sRootPath = dletter + ":\\" + dirSubPath;
					if (Directory.Exists(sRootPath))
						sourceDirExists = true;
				}

				// A folder is removed only if it had no files, its source path is missing, and
				// it is now empty.
				if ((destFiles.Length < 1) && (sourceDirExists == false))
				{
					string[] folderContents = Directory.GetFileSystemEntries(folder.FullName);

					if (folderContents.Length <= 0)
					{
						ddiag.WriteLine("Folder Delete Start: " + folder.FullName);
              try{
						  Directory.Delete(folder.FullName);
              }
              catch (IOException e3)
              {
                EventLog.WriteEntry("Backup", "ERROR in ProcessDestFiles:  A " +
                  "Directory deletion attempt was made, but the directory was not empty. " +
                  "Deletion failed DAMN!" + e3.Message);
              }

						if (uInterface){
							OnStatusEvent(new StatusEventParams(2, folder.FullName));
              }

						ddiag.WriteLine("Folder Deleted: " + folder.FullName);
					}
				}
			}
			catch(UnauthorizedAccessException)
			{
			}
			catch (AccessViolationException)
			{
			}
      catch (IOException e)
      {
        EventLog.WriteEntry("Backup", "ERROR in ProcessDestFiles:  " + e.Message);
      }
    }

	}
}

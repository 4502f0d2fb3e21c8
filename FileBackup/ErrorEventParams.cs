/*
 * Event arguments that carry one error message, set once by the constructor.
 */
namespace FileBackup {

	using System;

	public class ErrorEventParams : EventArgs {
		
		private readonly string error;

		public ErrorEventParams(string error) {
			// Stored unchecked, so a null message reaches handlers as null.
			this.error = error;
		}

		public string Error {
			get {
				return this.error;
			}
		}
	}
}

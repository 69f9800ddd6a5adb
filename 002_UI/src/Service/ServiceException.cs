/*
 * Exception carrying a server Error, whose code picks the localized title, message and button text
 * for an error dialog.
 */
using System;
using Proto;

namespace Service {
  public class ServiceException : Exception {
    public ServiceException() { }

    public ServiceException(Error error) {
      Error = error;
    }
    
    public ServiceException(string message, Error error) : base(message) {
      Error = error;
    }

    public ServiceException(string message, Error error, Exception inner) : base(message, inner) {
      Error = error;
    }

    /// <summary>
    /// The null message lets the base Exception supply its default message while keeping the inner
    /// exception.
    /// </summary>
    public ServiceException(Error error, Exception inner) : base(null, inner) {
      Error = error;
    }

    public Error Error {
      get;
      private set;
    }

    public string DialogTitle {
      get {
        return Localization.Get(DialogPrefix() + "Title");
      }
    }

    public string DialogMessage {
      get {
        // The localized message is a format string whose {0} receives the error code.
        return string.Format(Localization.Get(DialogPrefix() + "Message"), Error.code);
      }
    }
		
		public string DialogOK {
			get {
				return Localization.Get(DialogPrefix() + "OK");
			}
		}

		/// <summary>
		/// Builds the localization key stem: Session gives "ServiceErrorSession", so the title key
		/// is "ServiceErrorSessionTitle". Codes not listed fall back to "ServiceError".
		/// </summary>
		private string DialogPrefix() {
			switch(Error.code) {
			case Error.Code.Connectivity:
        return "ServiceErrorConnectivity";
      case Error.Code.Internal:
        return "ServiceErrorInternal";
      case Error.Code.InvalidParameter:
        return "ServiceErrorInvalidParameter";
			case Error.Code.InvalidVersion:
				return "ServiceErrorInvalidPlayerVersion";
      case Error.Code.NotFound:
        return "ServiceErrorNotFound";
      case Error.Code.Permission:
        return "ServiceErrorPermission";
      case Error.Code.Session:
        return "ServiceErrorSession";
      default:
        return "ServiceError";
      }
		}
  }
}

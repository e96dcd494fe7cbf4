/*
 * Owns one Word application instance. The constructor starts it, the Application property hands it
 * out until disposal, and Dispose or the finalizer quits it without saving.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace WordConvert {

    internal class Word {

        #region Initialization

        public Word() {
            application = new ApplicationClass();
        }

        ~Word() {
            Dispose(false);
        }

        #endregion

        #region Accessors

        public Application Application {
            get {
                VerifyNotDisposed();
                return application;
            }
        }

        #endregion

        #region Implementation

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {

            if ( disposed ) {
                return;
            }
            // The flag is set before quitting, so a second Dispose returns at once and Application
            // starts throwing.
            disposed = true;

            if ( application != null ) {
                object value = false;
                object nothing = Type.Missing;
                // False for SaveChanges discards open documents; this also runs from the
                // finalizer, where disposing is false.
                application.Quit(ref value, ref nothing, ref nothing);
                application = null;
            }
        }

        #endregion

        #region Helper

        protected void VerifyNotDisposed() {
            if ( disposed ) {
                throw new ObjectDisposedException("WordApplication");
            }
        }

        #endregion

        #region Fields

        private Application application;

        private bool disposed;

        #endregion

    }

}

/*
 * Owns a WindowsImpersonationContext and releases it on Dispose; the _disposed flag turns every
 * call after the first into a no-op.
 */
using System;
using System.Security.Principal;

namespace Obrotro.Console.Common
{
    public sealed class ImpersonationModel : IDisposable
    {
        private bool _disposed;

        internal ImpersonationModel(WindowsImpersonationContext context)
        {
            this.Context = context;
        }

        internal WindowsImpersonationContext Context { get; private set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (this._disposed)
                return;
            if (disposing)
            {
                // Only the explicit Dispose path reaches this; the finalizer passes false and
                // leaves the context, a managed object, untouched.
                this.Context.Dispose();
            }
            this._disposed = true;
        }

        ~ImpersonationModel()
        {
            this.Dispose(false);
        }
    }
}

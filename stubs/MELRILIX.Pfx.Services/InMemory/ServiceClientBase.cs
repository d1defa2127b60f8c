// Stand-in for the generated WCF client base: remembers the endpoint configuration name and opens no connection.
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;

    /// <summary>
    /// Base of every stand-in client. A client works on <see cref="ServiceStore"/> only; creating it opens nothing
    /// and disposing it closes nothing. A disposed client refuses further calls, as a closed channel would.
    /// </summary>
    public abstract class ServiceClientBase : IDisposable
    {
        private bool disposed;

        protected ServiceClientBase(string endpointConfigurationName)
        {
            this.EndpointConfigurationName = endpointConfigurationName;
        }

        /// <summary>The endpoint name the caller passed (null for the default endpoint).</summary>
        public string EndpointConfigurationName { get; private set; }

        public void Dispose()
        {
            this.disposed = true;
        }

        /// <summary>Called at the start of each operation.</summary>
        protected void EnsureOpen()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }
    }
}

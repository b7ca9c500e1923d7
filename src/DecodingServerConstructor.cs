/*
 * Creates a shared-memory external decoding server from the factory resolved in Construct, then
 * blocks Run, checking named mutexes every five seconds and shutting the app down when an embedded
 * decoding server appears or no client app is left. Release cancels this polling and disposes the
 * server.
 */
using System.Threading;
using Alarus;
using Alarus.DecodingServer;
using Alarus.Util;

namespace DecodingServer;

internal class DecodingServerConstructor : IAppConstructor
{
	private const int CheckIntervalMs = 5_000; // 5 sec.
	private readonly CancellationTokenSource _cancellationTokenSource = new();
	private IDecodingServer? _decodingServer;
	private IDecodingServerFactory? _decodingServerFactory;

	public void Construct(IServiceLocator serviceContainer)
	{
		_decodingServerFactory = serviceContainer.GetImplementation<IDecodingServerFactory>();
	}

	public void Run(IAppTerminator appTerminator)
	{
		// Construct must run first, since the factory field is otherwise null here.
		_decodingServer = _decodingServerFactory!.CreateSharedMemoryExternalDecodingServer();

		WaitTerminate(appTerminator);
	}

	public void Release()
	{
		_cancellationTokenSource.Cancel();
		_decodingServer?.Dispose();
	}

	private void WaitTerminate(IAppTerminator appTerminator)
	{
		// Release cancels this token, but the loop only sees it once the current five-second sleep
		// ends.
		while (!_cancellationTokenSource.Token.IsCancellationRequested)
		{
			if (AppMutexChecker.IsAppRunning("Global\\DecodingServerEmbeddedMutex"))
			{
				appTerminator.Shutdown(0, "Reason to stop decoding server - we find build-in decoding server.");
				break;
			}

			if (!AppMutexChecker.IsAppRunning("DecodingClientAppMutex"))
			{
				appTerminator.Shutdown(0, "Reason to stop decoding server - there no active clients apps.");
				break;
			}

			Thread.Sleep(CheckIntervalMs);
		}
	}
}

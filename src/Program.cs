/*
 * Starts the app only if this process newly creates the named app mutex, and disposes that mutex
 * once the app has released.
 */
using System.Threading;
using Alarus;

namespace DecodingServer;

internal class Program
{
	private static void Main()
	{
		if (!TryCreateAppMutex(out Mutex? appMutex))
			return;

		AlarusApp app = AlarusApp.Create<DecodingServerModule>(new DecodingServerConstructor());
		app.AfterRelease += () => appMutex!.Dispose();
		app.Start();
	}

	private static bool TryCreateAppMutex(out Mutex? appMutex)
	{
		appMutex = null;
		try
		{
			// If createdNew is false, the name already exists and Main exits without starting.
			appMutex = new Mutex(true, "DecodingServerAppMutex", out bool createdNew);
			if (createdNew)
				return true;
		}
		catch (WaitHandleCannotBeOpenedException)
		{
			// ignored
		}

		return false;
	}
}

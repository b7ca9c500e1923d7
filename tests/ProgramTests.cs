/*
 * Each test holds some of the program's named mutexes, runs the program as a separate process and
 * checks how it exits and what it prints.
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace DecodingServer.Tests;

// One class, so the tests never run at once: they share the program's mutex names.
public class ProgramTests
{
	/// <summary>
	/// Starts the assembly holding Program through the dotnet host, with standard output redirected
	/// so the tests can read it after exit.
	/// </summary>
	private static Process StartServer()
		=> Process.Start(new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { RedirectStandardOutput = true })!;

	[Fact]
	public void ServesWhileAClientRunsThenStopsAndReleases()
	{
		Process server;
		using (new Mutex(true, "DecodingClientAppMutex"))
		{
			server = StartServer();
			Thread.Sleep(2_000);
			Assert.False(server.HasExited);
		}

		// Leaving the using block disposes the client mutex, after which the server is expected to
		// stop within ten seconds.
		Assert.True(server.WaitForExit(10_000));
		string output = server.StandardOutput.ReadToEnd();
		Assert.Contains("there no active clients apps.", output);
		Assert.Contains("Decoding server stopped.", output);
		Assert.Equal(0, server.ExitCode);
	}

	[Fact]
	public void GivesWayToABuiltInDecodingServer()
	{
		using var client = new Mutex(true, "DecodingClientAppMutex");
		using var embedded = new Mutex(true, "Global\\DecodingServerEmbeddedMutex");
		using Process server = StartServer();
		Assert.True(server.WaitForExit(5_000));
		Assert.Contains("we find build-in decoding server.", server.StandardOutput.ReadToEnd());
	}

	[Fact]
	public void SecondCopyExitsAtOnce()
	{
		using var firstCopy = new Mutex(true, "DecodingServerAppMutex");
		using var client = new Mutex(true, "DecodingClientAppMutex");
		using Process server = StartServer();
		Assert.True(server.WaitForExit(5_000));
		// With the server's own mutex already held, the new process is expected to print nothing.
		Assert.Empty(server.StandardOutput.ReadToEnd());
	}
}

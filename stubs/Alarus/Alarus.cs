// Stand-in for the Alarus framework the program is built on: only what src/ calls, and no decoding.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Alarus
{
	public interface IEnvironmentContext
	{
	}

	public interface IServiceLocator
	{
		T GetImplementation<T>();
	}

	public interface IAppTerminator
	{
		void Shutdown(int exitCode, string reason);
	}

	public interface IAppConstructor
	{
		void Construct(IServiceLocator serviceLocator);
		void Run(IAppTerminator appTerminator);
		void Release();
	}

	public interface IModuleRegistrator
	{
		void RegisterModule<TModule>() where TModule : Module, new();
	}

	public interface IServiceRegistrator
	{
		void RegisterInstance<T>(T instance);
		void RegisterService<TService, TImplementation>() where TImplementation : TService, new();
	}

	public abstract class Module
	{
		public virtual void RegisterSubModules(IModuleRegistrator moduleRegistrator, IEnvironmentContext environment)
		{
		}

		public virtual void RegisterServices(IServiceRegistrator serviceRegistrator, IEnvironmentContext environment)
		{
		}
	}

	public interface IVideoRenderParams
	{
	}

	public class VideoRenderParams : IVideoRenderParams
	{
	}

	public class AlarusApp : IServiceLocator, IAppTerminator, IEnvironmentContext, IModuleRegistrator, IServiceRegistrator
	{
		private readonly Dictionary<Type, object> _services = new();
		private readonly IAppConstructor _appConstructor;

		private AlarusApp(IAppConstructor appConstructor)
		{
			_appConstructor = appConstructor;
		}

		public event Action? AfterRelease;

		public static AlarusApp Create<TModule>(IAppConstructor appConstructor) where TModule : Module, new()
		{
			var app = new AlarusApp(appConstructor);
			app.RegisterModule<TModule>();
			return app;
		}

		public void Start()
		{
			_appConstructor.Construct(this);
			_appConstructor.Run(this);
			_appConstructor.Release();
			AfterRelease?.Invoke();
		}

		public T GetImplementation<T>() => (T)_services[typeof(T)];

		public void Shutdown(int exitCode, string reason)
		{
			Console.WriteLine(reason);
			Environment.ExitCode = exitCode;
		}

		public void RegisterModule<TModule>() where TModule : Module, new()
		{
			var module = new TModule();
			module.RegisterSubModules(this, this);
			module.RegisterServices(this, this);
		}

		public void RegisterInstance<T>(T instance) => _services[typeof(T)] = instance!;

		public void RegisterService<TService, TImplementation>() where TImplementation : TService, new()
			=> RegisterInstance<TService>(new TImplementation());
	}
}

namespace Alarus.Modules
{
	public class PlatformDependentModule : Module
	{
	}

	public class ProductTypeModule : Module
	{
	}

	public class EmptyExternalSystemDataSyncModule : Module
	{
	}

	public class CommonDecodersModule : Module
	{
		public override void RegisterServices(IServiceRegistrator serviceRegistrator, IEnvironmentContext environment)
		{
			serviceRegistrator.RegisterService<DecodingServer.IDecodingServerFactory, DecodingServer.DecodingServerFactory>();
		}
	}
}

namespace Alarus.Config
{
	public class CommonConfigModule<TConfigHolder> : Module
	{
	}

	public class CommonConfigHolder
	{
	}
}

namespace Alarus.ConfigProviding
{
	public interface ISingleServerConfigReader
	{
	}

	public class SingleServerConfigReader : ISingleServerConfigReader
	{
	}
}

namespace Alarus.ClientServer
{
	public interface ICameraStreamsInfoService
	{
	}

	public class EmptyCameraStreamsInfoService : ICameraStreamsInfoService
	{
	}
}

namespace Alarus.DecodingServer
{
	public interface IDecodingServer : IDisposable
	{
	}

	public interface IDecodingServerFactory
	{
		IDecodingServer CreateSharedMemoryExternalDecodingServer();
	}

	public class DecodingServerFactory : IDecodingServerFactory
	{
		public IDecodingServer CreateSharedMemoryExternalDecodingServer() => new SharedMemoryExternalDecodingServer();
	}

	public class SharedMemoryExternalDecodingServer : IDecodingServer
	{
		public SharedMemoryExternalDecodingServer()
		{
			Console.WriteLine("Decoding server started.");
		}

		public void Dispose()
		{
			Console.WriteLine("Decoding server stopped.");
		}
	}
}

namespace Alarus.Util
{
	public static class AppMutexChecker
	{
		public static bool IsAppRunning(string mutexName)
		{
			if (!Mutex.TryOpenExisting(mutexName, out Mutex? mutex))
				return false;

			mutex.Dispose();
			return true;
		}
	}
}

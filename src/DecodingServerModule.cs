/*
 * Sets up the decoding server app. It pulls in platform, product-type, common decoder, common
 * config and empty external-system-data-sync submodules. It then registers video render
 * parameters, an empty camera streams info service and a single-server config reader as the
 * services this process exposes.
 */
using Alarus;
using Alarus.Config;
using Alarus.ConfigProviding;
using Alarus.Modules;

namespace DecodingServer;

internal class DecodingServerModule : Module
{
	public override void RegisterSubModules(IModuleRegistrator moduleRegistrator, IEnvironmentContext environment)
	{
		moduleRegistrator.RegisterModule<PlatformDependentModule>();
		moduleRegistrator.RegisterModule<ProductTypeModule>();
		moduleRegistrator.RegisterModule<CommonDecodersModule>();
		moduleRegistrator.RegisterModule<CommonConfigModule<CommonConfigHolder>>();
		moduleRegistrator.RegisterModule<EmptyExternalSystemDataSyncModule>();
	}

	public override void RegisterServices(IServiceRegistrator serviceRegistrator, IEnvironmentContext environment)
	{
		serviceRegistrator.RegisterInstance<IVideoRenderParams>(new VideoRenderParams());
		serviceRegistrator
			.RegisterService<Alarus.ClientServer.ICameraStreamsInfoService, Alarus.ClientServer.EmptyCameraStreamsInfoService>();
		serviceRegistrator.RegisterInstance<ISingleServerConfigReader>(new SingleServerConfigReader());
	}
}

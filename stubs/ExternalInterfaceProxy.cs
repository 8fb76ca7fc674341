// Stand-in for Adobe's ExternalInterface proxy (Flash.External.ExternalInterfaceProxy), which calls the
// functions that a movie in the Flash control exposes. It hands each call to the stand-in control.
using AxShockwaveFlashObjects;

namespace Flash.External
{
	public class ExternalInterfaceProxy
	{
		private readonly AxShockwaveFlash control;

		public ExternalInterfaceProxy(AxShockwaveFlash control)
		{
			this.control = control;
		}

		public object Call(string functionName, params object[] arguments)
		{
			return this.control.CallFunction(functionName, arguments);
		}
	}
}

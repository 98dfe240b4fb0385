/*
 * Plugin event codes; the single member has the explicit value 10000.
 */
namespace zSpace.Core.Sdk
{
	public enum ZPluginEvent
	{
		QueueXROverlayFrame = 10000
	}
}

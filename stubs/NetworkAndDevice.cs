// Stand-in for the tool's NetworkLayout and DeviceLayerInterface libraries: the node a driver sits
// on and the device description. This code only passes them on.
namespace NetworkLayout
{
    public class NetworkNode
    {
    }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
    }
}

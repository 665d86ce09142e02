// Stand-in for the SuperDog dongle SDK (namespace SuperDog) used by 005 softdog/SuperdogUtil.cs.
// The SDK and its dongle cannot be had here. This stand-in finds no dongle: GetInfo answers
// DogNotFound with no key information, and nothing here makes or accepts a key.
namespace SuperDog
{
    public enum DogStatus
    {
        StatusOk,
        DogNotFound
    }

    public class DogFeature
    {
        public DogFeature(int featureId)
        {
        }
    }

    public class Dog
    {
        public Dog(DogFeature feature)
        {
        }

        public DogStatus SetLibPath(string path)
        {
            return DogStatus.StatusOk;
        }

        public static DogStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            info = string.Empty;
            return DogStatus.DogNotFound;
        }
    }
}

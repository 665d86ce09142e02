/*
 * Holds SuperDog API settings: feature id, vendor code, an XML scope limited to HL keys and an XML
 * view asking for key size and key id. Private helpers build a Dog for that feature or query key
 * info with them. CheckDog returns 0 without touching a key.
 */
using SuperDog;

namespace Workstation.Base.softdog
{
    public class SuperDogUtil
    {
        private static int featureId = 0;
        private static string vendorCodeString = "<VENDOR_CODE>";
        private static string scope = "<dogscope>\r\n\t<dog type=\"HL\" />\r\n</dogscope>";
        private static string view = "<dogformat>\r\n<hardware>\r\n<keysize/>\r\n</hardware> \r\n<attributes>\r\n keyid\r\n </attributes> \r\n </dogformat>";


        public static int CheckDog()
        {
            return 0;
        }

        private static Dog getDog()
        {
            Dog dog = null;
            try
            {
                // Any constructor failure is caught and yields null; on success the library path
                // is set under the application base directory.
                dog = new Dog(new DogFeature(featureId));
                if (dog != null)
                    dog.SetLibPath(Fennemex.Utilities.PubFuns.GetBaseDirectory() + @"\lib\SuperDog");
            }
            catch
            {
                dog = null;
            }
            return dog;
        }

        private static void bindDog()
        {
            string binddogInfo = "";
            Dog.GetInfo(scope, view, vendorCodeString, ref binddogInfo);
        }
    }
}

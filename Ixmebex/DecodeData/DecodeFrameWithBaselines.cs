/*
 * Registers a BaselineData decoder for BaselineData.bType once, before the first instance exists.
 */
namespace Ixmebex.DecodeData
{
    public class DecodeFrameWithBaselines : DecodeFrame
    {
        static DecodeFrameWithBaselines()
        {
            registerDecoder(BaselineData.bType, new BaselineData());
        }

        public DecodeFrameWithBaselines() : base()
        {
        }
    }
}

namespace Ixmebex.DecodeData
{
    public class DecodeFrameWithBaselines : DecodeFrame
    {
        static DecodeFrameWithBaselines()
        {
            // Runs once, before the first use of this type, so decoder 10 is registered before any
            // frame built from it is decoded.
            registerDecoder(10, new BaselineData());
        }

        public DecodeFrameWithBaselines() : base()
        {
        }
    }
}

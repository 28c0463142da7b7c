// Stands in for the GifEncoder plugin's AnimatedGifEncoder: writes an endlessly looping animated GIF through ImageSharp.
using System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;

namespace GifEncoder
{
    public class AnimatedGifEncoder
    {
        private readonly string filePath;
        private int delay;
        private Image<Rgba32> image;

        public AnimatedGifEncoder(string filePath)
        {
            this.filePath = filePath;
        }

        // Delay between frames in milliseconds; GIF keeps hundredths of a second.
        public void SetDelay(int ms)
        {
            delay = (int)Math.Round(ms / 10f);
        }

        public void AddFrame(Texture2D texture)
        {
            int w = texture.width, h = texture.height;
            Color32[] source = texture.GetPixels32();
            Rgba32[] pixels = new Rgba32[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    // Unity's rows run bottom-up, GIF's top-down.
                    Color32 c = source[(h - 1 - y) * w + x];
                    pixels[y * w + x] = new Rgba32(c.r, c.g, c.b, c.a);
                }
            }

            ImageFrame<Rgba32> frame;
            if (image == null)
            {
                image = Image.LoadPixelData(pixels, w, h);
                frame = image.Frames.RootFrame;
            }
            else
            {
                frame = image.Frames.AddFrame(pixels);
            }
            frame.Metadata.GetGifMetadata().FrameDelay = delay;
        }

        public void Finish()
        {
            image.Metadata.GetGifMetadata().RepeatCount = 0;
            image.SaveAsGif(filePath);
            image.Dispose();
            image = null;
        }
    }
}

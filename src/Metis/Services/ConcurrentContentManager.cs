/*
 * Load and FromStream share one static lock, so calls to either, from any instance and any thread,
 * run one at a time. Other ContentManager members are not wrapped in that lock.
 */
using System;
using Metis;
using Metis.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace Metis.Services
{
	public class  ConcurrentContentManager : ContentManager, IService 
	{
		static object loadLock = new object();

		public ConcurrentContentManager(IServiceProvider serviceProvider):base(serviceProvider) {}
		public ConcurrentContentManager(IServiceProvider serviceProvider, string rootDirectory):base(serviceProvider, rootDirectory) {}

		public override T Load<T>(string assetName) 
		{
			lock (loadLock) 
			{
				return base.Load<T>(assetName);
			}
		}

    public Microsoft.Xna.Framework.Graphics.Texture2D FromStream(Stream stream)
    {
      lock (loadLock)
      {
        // The graphics device is looked up at call time through the service provider given to the
        // constructor, so the texture is created on whatever device that provider currently
        // returns.
        IGraphicsDeviceService graphics = (IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService));

        return (Texture2D.FromStream(graphics.GraphicsDevice, stream));
      }
    }
	}
}

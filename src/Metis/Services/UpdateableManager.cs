using Metis.Framework;
using Metis.Game;
using Metis.Utilities.Collections;

namespace Metis.Services
{
    /// <summary>
    /// Updates each added updateable once a frame, on the UI thread.
    /// </summary>
    public class UpdateableManager : DynamicList<IUpdateable>, IUpdateableManager, IService
    {
        public void Update()
        {
            // ForEach lets an updateable add or remove updateables mid-pass; those changes apply
            // after everyone has updated.
            ForEach(updateable => updateable.Update());
        }
    }
}

/*
 * Contract for reading one level map by name and the list of level files.
 */
using OrboxC.Level;
using Microsoft.Xna.Framework.Content;

namespace OrboxB.Core.Components
{
    public interface IMapImporter
    {
        Map Load(string file, ContentManager content);

        Levels LoadLevels(ContentManager content);
    }
}

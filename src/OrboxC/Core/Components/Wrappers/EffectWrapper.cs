/*
 * Loads a named sound from the sounds folder once and plays it only when the current level
 * collection's Sound setting is on, checked at every Play call.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using OrboxC.Core.Entities;

namespace OrboxC.Core.Components.Wrappers
{
    public class EffectWrapper
    {
        private readonly SoundEffect _effect;

        public EffectWrapper(ContentManager manager, string name)
        {
            _effect = manager.Load<SoundEffect>(string.Format(@"sounds\{0}", name));
        }

        protected Settings Settings
        {
            get { return LevelCollection.Current.Setting; }
        }

        public void Play()
        {
            if (Settings.Sound)
                _effect.Play();
        }

    }
}

// Stand-in for GameFramework's sound types (PlaySoundParams, ISoundGroup) and
// UnityGameFramework.Runtime's SoundComponent. No audio: PlaySound prints
// "[sound] <file name> (<group>)" when the sound would be heard (its group and the sound itself
// not muted) and returns a new serial id; a looping sound is kept as playing until StopSound, a
// one-shot one ends at once (the blank clips have no length).
using System;
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.Sound;

namespace GameFramework.Sound
{
    public sealed class PlaySoundParams
    {
        public bool Loop
        {
            get;
            set;
        }

        /// <summary>
        /// The sound's own mute inside its group.
        /// </summary>
        public bool MuteInSoundGroup
        {
            get;
            set;
        }
    }

    public interface ISoundGroup
    {
        bool Mute
        {
            get;
            set;
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class SoundComponent : GameFrameworkComponent
    {
        private sealed class SoundGroup : ISoundGroup
        {
            public string Name
            {
                get;
                set;
            }

            public bool Mute
            {
                get;
                set;
            }
        }

        private readonly List<SoundGroup> m_SoundGroups = new List<SoundGroup>();
        private readonly Dictionary<int, string> m_PlayingLoops = new Dictionary<int, string>();
        private int m_Serial;

        public bool AddSoundGroup(string soundGroupName)
        {
            if (GetSoundGroup(soundGroupName) != null)
            {
                return false;
            }

            m_SoundGroups.Add(new SoundGroup { Name = soundGroupName });
            return true;
        }

        /// <summary>
        /// The group of that name, or null.
        /// </summary>
        public ISoundGroup GetSoundGroup(string soundGroupName)
        {
            return m_SoundGroups.Find(g => g.Name == soundGroupName);
        }

        public void Mute(string soundGroupName, bool mute)
        {
            ISoundGroup soundGroup = GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                throw new GameFrameworkException(string.Format("Sound group '{0}' is not exist.", soundGroupName));
            }

            soundGroup.Mute = mute;
        }

        public int PlaySound(string soundAssetName, string soundGroupName, PlaySoundParams playSoundParams)
        {
            int serialId = ++m_Serial;
            ISoundGroup soundGroup = GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                Log.Warning("Play sound '{0}' failure: sound group '{1}' is not exist.", soundAssetName, soundGroupName);
                return serialId;
            }

            if (playSoundParams == null)
            {
                playSoundParams = new PlaySoundParams();
            }

            if (!soundGroup.Mute && !playSoundParams.MuteInSoundGroup)
            {
                Console.Out.WriteLine("[sound] {0} ({1})", Path.GetFileNameWithoutExtension(soundAssetName), soundGroupName);
            }

            if (playSoundParams.Loop)
            {
                m_PlayingLoops.Add(serialId, soundGroupName);
            }

            return serialId;
        }

        /// <summary>
        /// True when the sound was still playing.
        /// </summary>
        public bool StopSound(int serialId)
        {
            return m_PlayingLoops.Remove(serialId);
        }
    }
}

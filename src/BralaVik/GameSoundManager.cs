/*
 * Plays looping background music and one-shot or looping UI sounds through GameEntry.Sound, in the
 * Music and UISound groups. A single eagerly created Instance remembers the current music id, so
 * starting new music stops the previous track.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Sound;
using static BralaVik.Utility;

namespace BralaVik
{

    /// <summary>
    /// 游戏声效管理器。
    /// </summary>
    public class GameSoundManager
    {
        public static GameSoundManager Instance = new GameSoundManager();

        /// <summary>
        /// -1 means no music has been started yet.
        /// </summary>
        private int backgroundSoundID = -1;

        private GameSoundManager()
        {
        }
        
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public int PlayMusic(string asset)
        {
            if (backgroundSoundID != -1)
            {
                GameEntry.Sound.StopSound(backgroundSoundID);
            }
            backgroundSoundID = GameEntry.Sound.PlaySound(Utility.Asset.GetMusicAsset(asset), "Music", new PlaySoundParams() {
                MuteInSoundGroup = false,
                Loop = true
            });

            return backgroundSoundID;
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        public int PlayUISound(string asset, bool loop = false)
        {
            // The returned id is the only handle for stopping a looping UI sound later through
            // CloseSound.
            return GameEntry.Sound.PlaySound(Utility.Asset.GetSoundAsset(asset), "UISound", new PlaySoundParams()
            {
                Loop = loop
            });
        }

        /// <summary>
        /// 关闭声音（停止播放）
        /// </summary>
        public bool CloseSound(int id)
        {
            return GameEntry.Sound.StopSound(id);
        }

    }
}

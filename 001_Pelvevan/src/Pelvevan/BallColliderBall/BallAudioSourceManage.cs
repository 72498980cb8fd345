/*
 * Plays sound effects and background music through AudioSource components that it adds to its own
 * GameObject. Effect clips are loaded from Resources on first use and cached by enum, then played
 * on the first pooled source that is not playing; a new source is added when every source is busy.
 * Background music uses its own looping source, created on first use. That source is kept out of
 * the effect pool, so StopAudio leaves the music running.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelvevan.Main;
namespace Pelvevan.BallColliderBall
{
    public class BallAudioSourceManage : MonoBehaviour
    {
        public enum AudioTypeEnum
        {
            Kill,
            Collder,
            Win,
            ReadyGo,
            Water,
            Fly,
            Button,
            Sprint,
            UIGold,
            UIDiamond,
            OpenBox,
            OpenBoxGoods,
            AddDan,
            ReduceDan,
            Challenge,
            BeginMatching,
            MatchSuccessful,
            DebrisUpgrade,
            BuyGoods,
            SceneGold,
            SceneGolds,
        }
        public enum AudioBgmEnum
        {
            hall,
            game,
        }
        /// <summary>
        /// Clips assigned in the Inspector for the hall and game music.
        /// </summary>
        [SerializeField] private AudioClip hallBgm;
        [SerializeField] private AudioClip gameBgm;
        /// <summary>
        /// Caches each clip after its first load, so Resources.Load runs at most once per effect
        /// type.
        /// </summary>
        private Dictionary<AudioTypeEnum, AudioClip> audioPool = new Dictionary<AudioTypeEnum, AudioClip>();
        private List<AudioSource> audioSources = new List<AudioSource>();
        private AudioSource bgmSources;
        public BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public void PlayAudio(AudioTypeEnum audioTypeEnum, bool isLoop = false, string fileSuffix = ".mp3")
        {
            // The player's sound setting mutes only effects; PlayBgm does not check it.
            if (ballGameManage.playerPrefsManage.isOnSound == false)
                return;
            if (!audioPool.ContainsKey(audioTypeEnum))
            {
                LoadAudio(audioTypeEnum, fileSuffix);
            }
            AudioSource audioSource = GetIdleAudioSources();
            audioSource.loop = false;
            audioSource.clip = audioPool[audioTypeEnum];
            audioSource.loop = isLoop;
            audioSource.Play();
        }

        private void LoadAudio(AudioTypeEnum audioTypeEnum, string fileSuffix)
        {
            // Loads from the Resources path "Sources/" followed by the enum name. Whatever comes
            // back is cached, including null.
            AudioClip audioClip = Resources.Load<AudioClip>($"Sources/{audioTypeEnum}");
            audioPool.Add(audioTypeEnum, audioClip);
        }

        /// <summary>
        /// The pool only grows: it reaches the largest number of effects ever played at once, and
        /// idle sources are reused.
        /// </summary>
        private AudioSource GetIdleAudioSources()
        {
            foreach (var aAudioSource in audioSources)
            {
                if (!aAudioSource.isPlaying)
                    return aAudioSource;
            }
            var audioSource = CreateAudioSource();
            audioSources.Add(audioSource);
            return audioSource;
        }

        private AudioSource CreateAudioSource()
        {
            return this.gameObject.AddComponent<AudioSource>();
        }

        public void StopAudio()
        {
            foreach (var aAudioSource in audioSources)
            {
                if (aAudioSource.isPlaying)
                    aAudioSource.Stop();
            }
        }

        public void StopBgm()
        {
            if (bgmSources != null)
                bgmSources.Stop();
        }

        public void PlayBgm(AudioBgmEnum audioBgmEnum = AudioBgmEnum.hall)
        {
            // Creates the music source on first use and sets it to loop.
            if (bgmSources == null)
            {
                bgmSources = CreateAudioSource();
                bgmSources.loop = true;
            }
            switch (audioBgmEnum)
            {
                case AudioBgmEnum.hall:
                    bgmSources.clip = hallBgm;
                    break;
                case AudioBgmEnum.game:
                    bgmSources.clip = gameBgm;
                    break;
            }
            // Calling Play again restarts the track even when the same clip is already set.
            bgmSources.Play();
        }

        public void AlterBgmVolume(int volume)
        {
            // AudioSource volume runs from 0 to 1, so the whole-number argument gives silence at 0
            // and full volume at 1 or more.
            if (bgmSources != null)
                bgmSources.volume = (float)volume;
        }
    }
}

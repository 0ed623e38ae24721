/*
 * Plays sounds registered under positive integer ids through one shared SoundPlayer. A request is
 * refused while a signal of higher priority is still within its declared duration; a signal of
 * equal or higher priority replaces the current one. Unknown ids and playback errors return false,
 * or rethrow when ThrowOnErrors is set.
 */
using System;
using System.Collections.Generic;
using System.Media;

namespace SYVANEX.Lib
{
    public class SignalSoundPlayer
    {
        public struct SignalInfo
        {
            public int id;
            public string filename;
            public int duration;  // Seconds
            public int priorioty;
        }

        private SoundPlayer player = new SoundPlayer();
        private Dictionary<int, SignalInfo> signals = new Dictionary<int, SignalInfo>();

        public void AddSignal(SignalInfo info)
        {
            if (info.id <= 0) throw new ArgumentException("SignalSoundPlayer: идентификатор сигнала должен быть > 0");
            signals.Add(info.id, info);
        }

        public bool RemoveSignal(int id)
        {
            return signals.Remove(id);
        }

        public void Change(int id, SignalInfo info)
        {
            // The indexer adds the entry when id is absent and replaces it otherwise.
            signals[id] = info;
        }

        public void ClearSignals()
        {
            signals.Clear();
        }

        private bool throwOnErrors;
        public bool ThrowOnErrors
        {
            get { return throwOnErrors; }
            set { throwOnErrors = value; }
        }

        /// <summary>
        /// End of the current sound in Environment.TickCount milliseconds: 0 when stopped,
        /// int.MaxValue while looping.
        /// </summary>
        private int playEndTick;
        public int PlayEndTick
        {
            get { return playEndTick; }
        }

        public bool IsPlaying()
        {
            // Based on the declared duration, not on the sound actually ending.
            // Zero means stopped. The difference stays right when the tick count wraps.
            return playEndTick != 0 && (playEndTick == int.MaxValue || Environment.TickCount - playEndTick < 0);
        }

        private SignalInfo currentSignalInfo;
        public bool Play(int id, bool looping)
        {
            SignalInfo info;
            try { info = signals[id]; }
            catch (KeyNotFoundException)
            {
                if (throwOnErrors) throw;
                return false;
            }

            // Only a strictly lower priority is refused, so an equal one takes over.
            if (IsPlaying() && (info.priorioty < currentSignalInfo.priorioty)) return false;

            // Cleared before starting, so a failed attempt leaves the player reported as stopped.
            playEndTick = 0;
            currentSignalInfo = info;
            try
            {
                player.SoundLocation = currentSignalInfo.filename;
                if (looping)
                {
                    player.PlayLooping();
                    playEndTick = int.MaxValue;
                }
                else
                {
                    player.Play();
                    // e.g. duration 3 at tick 10000 gives 13000; a duration of 0 is never reported
                    // as playing.
                    playEndTick = Environment.TickCount + currentSignalInfo.duration * 1000;
                }
            }
            catch(Exception)
            {
                if (throwOnErrors) throw;
                return false;
            }
            return true;
        }

        public void Stop()
        {
            player.Stop();
            playEndTick = 0;
        }

        public void Stop(int id)
        {
            // Stops only when the given id is the signal still sounding, so stopping an older
            // signal does not cut off a newer one.
            if (IsPlaying() && currentSignalInfo.id == id) Stop();
        }
    }
}

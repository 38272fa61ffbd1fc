/*
 * Plays looping background music through the XNA MediaPlayer, resolving each track name under
 * data/music/, and can switch tracks by fading the current one out first. SetDataAndPlay records
 * the requested path in LoadingFilePath and either plays it at once or raises IsFadeOut.
 * FadeOutCalc, called repeatedly by its caller, lowers Volume by 0.02 per call and, at zero, stops
 * the player and starts any pending track. CurFilePath names the last started track and
 * LoadingFilePath a pending one, with an empty string meaning none. MasterVolume scales only the
 * value handed to MediaPlayer.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;


namespace JaldaFen
{
    public class MusicController
    {
        public string CurFilePath = "";
        public string LoadingFilePath = "";

        Song SongData;
        private bool IsFadeOut = false;
        private float MasterVolume = 1;
        private float Volume = 1;
        private float VolumeForData = 1;

        public MusicController()
        {
        }

        public void SetDataAndPlay(string path, bool isfadein)
        {
            //忌み処理
            if (   GV.G_Main.ProgStatus == DdMain.STATUS_PROGRAM.DEBUG_NO_SOUND 
                || GV.G_Main.ProgStatus == DdMain.STATUS_PROGRAM.NORMAL_NO_SOUND)
            {
                return;
            }

            //フェードインする場合
            if (isfadein)
            {
                //再生中ではない場合
                if (CurFilePath == "")
                {
                    IsFadeOut = false;
                    Volume = 1;
                }
                else
                {
                    //フェード中に、別の音楽が再生要求来た場合
                    if (LoadingFilePath != "")
                    {
                        // A request arriving mid-fade only replaces the pending path, so the last
                        // request before the fade ends is the one played.
                        LoadingFilePath = path;
                        return;
                    }
                    else
                    {
                        IsFadeOut = true;
                    }
                }
            }
            //フェードインしない場合
            else
            {
                IsFadeOut = false;
                Volume = 1.0f;
            }

            //以下、再生処理
            LoadingFilePath = path;
            VolumeForData = 1.0f;

            if (!IsFadeOut)
            {
                Play();
            }
        }

        public void Play()
        {
            //以前に領域確保してたら、解放してから実行する
            if (SongData != null)
            {
                SongData.Dispose();
            }

            // The song is named by its path and located relative to data/music/; for example
            // "title.mp3" resolves to data/music/title.mp3.
            SongData = Song.FromUri(LoadingFilePath, new Uri("data/music/" + LoadingFilePath, UriKind.Relative));
            MediaPlayer.Play(SongData);

            // Repeat is switched on after playback starts, so the track loops.
            MediaPlayer.IsRepeating = true;

            CurFilePath = LoadingFilePath;
            LoadingFilePath = "";

            //ボリュームセット
            SetVolume(Volume * VolumeForData);
        }

        public void SetMasterVolume(float volume)
        {
            // Only stored here; it reaches the player at the next SetVolume, through Play or a
            // fade step.
            MasterVolume = volume;
        }

        public void Stop()
        {
            MediaPlayer.Stop();
        }

        public void FadeOutEnd()
        {
            // Without a pending LoadingFilePath, the fade ends in silence and no new track starts.
            IsFadeOut = true;
        }

        public void SetVolume(float vol)
        {
            // The stored volume leaves MasterVolume out; it is applied only to the player.
            Volume = vol;
            MediaPlayer.Volume = Volume * MasterVolume;
        }

        //フェードアウト
        public bool FadeOutCalc()
        {
            if (IsFadeOut)
            {
                // Starting from 1, it takes about 50 calls at 0.02 each to reach zero.
                float vol = Volume - 0.02f;

                SetVolume(vol);

                if (Volume <= 0)
                {
                    MediaPlayer.Stop();
                    Volume = 1;
                    // (int)(1 * 1.0f) gives 1, so the player is back at MasterVolume before the
                    // pending track starts.
                    SetVolume((int)(Volume * VolumeForData));

                    if (LoadingFilePath != "")
                    {
                        if (SongData != null)
                        {
                            SongData.Dispose();
                        }
                        SongData = Song.FromUri(LoadingFilePath, new Uri("data/music/" + LoadingFilePath, UriKind.Relative));
                        MediaPlayer.Play(SongData);

                        CurFilePath = LoadingFilePath;
                        LoadingFilePath = "";
                    }

                    IsFadeOut = false;
                    // True only on the call that completes the fade; every other call returns
                    // false.
                    return true;
                }
            }

            return false;
        }

    }
}

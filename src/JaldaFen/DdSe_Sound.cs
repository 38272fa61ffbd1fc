/*
 * Loads sound effects from title storage and plays them fire-and-forget at a stored volume,
 * returning early instead when the program status is either of the two no-sound modes.
 * SoundController's Init and End have empty bodies. Each Sound reads its audio file through
 * TitleContainer into a SoundEffect and also creates an instance from it. Play calls the
 * SoundEffect itself, not the instance, and End releases both.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

using System.IO;



namespace JaldaFen
{
    //サウンド再生関連
    public class SoundController
    {
        public static void Init()
        {

        }

        public static void End()
        {

        }
    }

    //SE用クラス
    public class Sound : IDisposable
    {
        public SoundEffect Sound_Ef;
        public SoundEffectInstance SE_Instance; //再生コントロール
        private int InitPosition;
        private float Volume;

        public Sound(string filepath_win, string filepath_linux_ios, float volume, int position)
        {
            Volume = volume;

            // Only filepath_win is opened as the audio source; the stream is closed once the
            // SoundEffect has been built from it.
            using (Stream titleStream = TitleContainer.OpenStream(filepath_win))
            {
                Sound_Ef = SoundEffect.FromStream(titleStream);
                SE_Instance = Sound_Ef.CreateInstance();
            }
        }


        public Sound(string filepath, float volume, int init_position)
        {
            using (Stream titleStream = TitleContainer.OpenStream(filepath))
            {
                Sound_Ef = SoundEffect.FromStream(titleStream);
                SE_Instance = Sound_Ef.CreateInstance();
            }

            Volume = volume;
        }


        public void Play()
        {
            if (   GV.G_Main.ProgStatus == DdMain.STATUS_PROGRAM.DEBUG_NO_SOUND 
                || GV.G_Main.ProgStatus == DdMain.STATUS_PROGRAM.NORMAL_NO_SOUND)
            {
                return;
            }

            // Pitch 0 and pan 0 give normal pitch and a centred sound; Volume is passed through
            // unchanged, so it should lie in XNA's 0 to 1 range.
            Sound_Ef.Play(volume: Volume, pitch: 0.0f, pan: 0.0f);
        }

        public void End()
        {
            // After End both audio objects are released, so End must be the last call made on this
            // Sound.
            Sound_Ef.Dispose();
            SE_Instance.Dispose();

            Dispose();
        }

        public void Dispose()
        {
        }
    }
}

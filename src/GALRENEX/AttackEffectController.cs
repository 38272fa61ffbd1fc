/*
 * Plays timed attack and cure effect animations at screen positions. The constructor loads one
 * effect graphic per unit type and a single cure graphic. StartEffect and StartEffectCure each
 * create an AttackEffectParam, which adds itself to ParamSet with the frame count of the graphic
 * it uses. DrawAll, called each frame, advances every queued effect by elapsed time, removes
 * finished ones and draws the rest. IsAnimationEnd lets callers poll whether all effects are close
 * to their last frame, and End releases the graphics and empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JaldaFen;

namespace GALRENEX
{
    public class AttackEffectController:IDisposable
    {
        /// <summary>
        /// One effect graphic per unit type, indexed by unit type. The constructor fills the list
        /// with null slots that SetData loads, so its length matches the UNIT data count.
        /// </summary>
        List<JaldaFen_SECOND.DsEffectGra> EffectSet;
        /// <summary>
        /// Effects currently playing. The AttackEffectParam constructors append entries, and
        /// DrawAll removes each one once it reaches its MaxFrame.
        /// </summary>
        List<AttackEffectParam> ParamSet;
        JaldaFen_SECOND.DsEffectGra CureEffect;
        public AttackEffectController()
        {
            this.EffectSet = new List<JaldaFen_SECOND.DsEffectGra>();

            // A null slot is added before SetData(i) because SetData indexes EffectSet[i], which
            // would otherwise be out of range.
            for (int i = 0; i < CL17D.GetDataNum(FORMAT.UNIT, 0); i++)
            {
                this.EffectSet.Add(null);
                SetData(i);
            }
            this.CureEffect = new JaldaFen_SECOND.DsEffectGra(CL17G.DataPathForGameData + "effect/cure");

            this.ParamSet = new List<AttackEffectParam>();
        }

        public void SetData(int unit_type)
        {
            // A unit type that is already loaded is left as it is, so repeated calls never reload
            // its graphic.
            if (EffectSet[unit_type] != null)
            {
                return;
            }

            // The file path is built from the unit's DUNIT.NO string, so unit_type must be below
            // the UNIT data count used in the constructor.
            EffectSet[unit_type] = new JaldaFen_SECOND.DsEffectGra(CL17G.DataPathForGameData + "effect/" + CL17D.GetString(FORMAT.UNIT, 0, DUNIT.NO, unit_type));
        }

        public void StartEffect(int x,int y,int unittype)
        {
            // The AttackEffectParam constructor adds itself to ParamSet.
            new AttackEffectParam(unittype, x, y,this);
        }
        /// <summary>
        /// Queues the shared cure effect at x, y. DrawAll then advances and draws it the same way
        /// as the attack effects.
        /// </summary>
        public void StartEffectCure(int x, int y)
        {
            new AttackEffectParam(true, x, y, this);
        }



        /// <summary>
        /// Returns true once every queued effect is past the point 30 frames before its end, so
        /// callers can continue before the tails finish; an empty queue counts as ended. Example:
        /// with MaxFrame 60, an effect at frame 30 keeps the result false, while frame 31 counts as
        /// done.
        /// </summary>
        public bool IsAnimationEnd()
        {
            if(this.ParamSet.Count==0)
            {
                return true;
            }

            bool check = true;
            for(int i=0;i<ParamSet.Count;i++)
            {
                if(ParamSet[i].CurFrame<=ParamSet[i].MaxFrame-30)
                {
                    check = false;
                }
            }
            return check;
        }
        /// <summary>
        /// Same test with the threshold moved earlier by lastbefore_flame frames. With MaxFrame 60
        /// and lastbefore_flame 10, any effect past frame 20 counts as done.
        /// </summary>
        public bool IsAnimationEnd(int lastbefore_flame)
        {
            if (this.ParamSet.Count == 0)
            {
                return true;
            }

            bool check = true;
            for (int i = 0; i < ParamSet.Count; i++)
            {
                if (ParamSet[i].CurFrame <= ParamSet[i].MaxFrame - 30 - lastbefore_flame)
                {
                    check = false;
                }
            }
            return check;
        }



        public void DrawAll()
        {
            // Frames advance by elapsed time rather than by draw calls, at 0.0333 seconds per
            // frame (about 30 frames per second).
            float deltatime = GV.P_Timer.GetDeltaTime();

            for(int i=0;i<ParamSet.Count;i++)
            {
                this.ParamSet[i].CurFrameTimer += deltatime;
                // The while loop lets one long delta advance several frames. For example, 0.1
                // seconds adds 3 frames and leaves about 0.0001 in the timer.
                while (this.ParamSet[i].CurFrameTimer >= 0.0333f)
                {
                    ParamSet[i].CurFrameTimer -= 0.0333f;
                    ParamSet[i].CurFrame++;
                }

                if(ParamSet[i].CurFrame>= ParamSet[i].MaxFrame)
                {
                    ParamSet[i].End();
                    // Decrementing i after RemoveAt keeps the loop from skipping the entry that
                    // shifts into this index.
                    ParamSet.RemoveAt(i);
                    i--;
                    continue;
                }



                // Cure entries draw the shared CureEffect; all others draw the graphic for their
                // Unit_type, loaded in the constructor.
                if(ParamSet[i].IsCure==false)
                {
                    this.EffectSet[ParamSet[i].Unit_type].Draw(ParamSet[i].X, ParamSet[i].Y, ParamSet[i].CurFrame);
                }
                else
                {
                    this.CureEffect.Draw(ParamSet[i].X, ParamSet[i].Y, ParamSet[i].CurFrame);
                }
            }
        }


        /// <summary>
        /// Releases the graphics first, then ends each remaining effect entry and empties the
        /// queue.
        /// </summary>
        public void End()
        {
            JaldaFen_SECOND.DsFunc.End(this.EffectSet);
            JaldaFen_SECOND.DsFunc.End(this.CureEffect);
            if (ParamSet != null)
            {
                for (int i = 0; i < ParamSet.Count; i++)
                {
                    this.ParamSet[i].End();
                }
                this.ParamSet.Clear();
            }
            Dispose();

        }

        public void Dispose()
        {

        }


        /// <summary>
        /// Playback state for one queued effect: screen position, current frame, frame timer, and
        /// the frame count copied from its graphic when it was created.
        /// </summary>
        public class AttackEffectParam : IDisposable
        {
            public int Unit_type = -1;//ユニットの種類が渡されていない
            public int X;//表示座標
            public int Y;//表示座標
            /// <summary>
            /// Seconds collected towards the next frame; DrawAll subtracts 0.0333 for each frame it
            /// advances.
            /// </summary>
            public float CurFrameTimer;
            public int CurFrame;
            public int MaxFrame;
            public bool IsCure;




            /// <summary>
            /// Reads MaxFrame from this unit type's graphic, so that EffectSet slot must already be
            /// loaded, then adds the entry to the controller's queue.
            /// </summary>
            public AttackEffectParam(int u_type, int x, int y, AttackEffectController base_ctrl)
            {
                this.Unit_type = u_type;
                this.X = x;
                this.Y = y;
                this.CurFrame = 0;
                this.MaxFrame = base_ctrl.EffectSet[this.Unit_type].MaxFrame;
                base_ctrl.ParamSet.Add(this);
            }
            /// <summary>
            /// Marks the entry as a cure effect and takes MaxFrame from CureEffect; Unit_type stays
            /// at -1.
            /// </summary>
            public AttackEffectParam(bool iscure, int x, int y, AttackEffectController base_ctrl)
            {
                this.IsCure = true;
                this.X = x;
                this.Y = y;
                this.CurFrame = 0;
                this.MaxFrame = base_ctrl.CureEffect.MaxFrame;
                base_ctrl.ParamSet.Add(this);
            }



            public void End()
            {
                Dispose();
            }
            public void Dispose()
            {

            }


        }

    }
}

/*
 * Turns raw keyboard and mouse polling into per-frame button states and moves the mouse cursor.
 * CheckInput is meant to run once per frame: it first pushes 23 watched keys into KeyDataParam
 * slots, then reads the mouse. While a glide is active, the mouse step only moves the cursor a
 * step toward NextCur_Posi and forces both mouse buttons OFF. Otherwise it steps each mouse button
 * through OFF, ON and LEFT. The shared instance is reached through GV.P_Input, and its
 * WaitButtonInput countdown can block clicks for a few frames. KeyDataParam keeps a
 * current/previous pair per key so callers can tell a fresh press from a held key or a release.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JaldaFen
{
    public class INPUTSYSTEM
    {
        /// <summary>
        /// Cursor point from the previous frame; it takes a copy of CurrentPoint at the start of
        /// each CheckInput and on every immediate warp.
        /// </summary>
        Microsoft.Xna.Framework.Point _BeforePoint;
        Microsoft.Xna.Framework.Point _BeforePoint2;
        Microsoft.Xna.Framework.Point BeforePoint
        {
            get { return _BeforePoint; }
            set{ _BeforePoint = value; }
        }
        /// <summary>
        /// Reads and writes go straight through to _BeforePoint, and _BeforePoint2 only holds the
        /// copy handed out, so this property always yields the same value as BeforePoint.
        /// </summary>
        Microsoft.Xna.Framework.Point BeforePoint2
        {
            get
            {
                _BeforePoint2.X = _BeforePoint.X;
                _BeforePoint2.Y = _BeforePoint.Y;
                return _BeforePoint2;
            }
            set
            {
                _BeforePoint.X = value.X;
                _BeforePoint.Y = value.Y;
            }
        }
        Microsoft.Xna.Framework.Point Cur_Posi;
        private int Prev_Point_X;
        private int Prev_Point_Y;

        /// <summary>
        /// Glide target; CheckInput steps toward it each frame while IsCursolMove is true, then
        /// resets it to (0,0) on arrival.
        /// </summary>
        Microsoft.Xna.Framework.Point NextCur_Posi;
        /// <summary>
        /// True from a SetCurPosition call with ismove=true until CheckInput lands on the target;
        /// while set, clicks are ignored.
        /// </summary>
        bool IsCursolMove;

        bool IsUseOrigCursol;           //オリジナルのカーソルを使用するかどうか

        bool IsMouseButtonCricked;
        bool IsMouseCurrentClicked;         //現在クリックされているかどうか

        /// <summary>
        /// Mouse button states as this class uses them: OFF when idle, ON while held, and LEFT for
        /// the single frame after a release, which is what callers treat as a click.
        /// </summary>
        BUTTONSTATUS MouseLeftButton;
        /// <summary>
        /// The right button starts as OFF like the left one, so no click is reported before one
        /// is made.
        /// </summary>
        BUTTONSTATUS MouseRightButton = BUTTONSTATUS.OFF;

        /// <summary>
        /// Distance covered per CheckInput call during a glide, in the same units as CurrentPoint.
        /// </summary>
        float CursolMoveSpeed = 30;


        /// <summary>
        /// One entry per watched key, indexed by the slot numbers CheckInput assigns.
        /// </summary>
        KeyDataParam[] KeyBoardData;

        KeyboardState OldKeyState;
        int WaitFrame;          //右クリックのクリックを不可能にするフレーム
        /// <summary>
        /// Mouse position divided by GV.AllSizeRate, so it is in the game's logical coordinates
        /// rather than window pixels.
        /// </summary>
        Microsoft.Xna.Framework.Point CurrentPoint;
        public INPUTSYSTEM()
        {
            if (GetIsUseOrigCursol())
            {
                System.Windows.Forms.Cursor.Hide();
            }
            // Must stay the same length as the temporary array in CheckInput, and every slot needs
            // an object because CheckInput calls CalcData on all of them.
            KeyBoardData = new KeyDataParam[23];
            for (int i = 0; i < KeyBoardData.Length; i++)
            {
                KeyBoardData[i] = new KeyDataParam();
            }
        }
        /// <summary>
        /// Sets how many CheckInput calls must pass before a mouse press or release counts again;
        /// CheckInput lowers it by one per call at its end.
        /// </summary>
        public void WaitButtonInput(int numframe)
        {
            WaitFrame = numframe;
        }
        /// <summary>
        /// Call once per frame; each call shifts every key's previous state and lowers WaitFrame,
        /// so extra calls would lose presses and shorten waits.
        /// </summary>
        public void CheckInput()
        {
            // Each key gets a fixed slot that GetKeyboardData later reads through its KEYBOARDDATA
            // cast, so slot numbers and enum values must agree; C takes slot 8, ahead of A at 9
            // and B at 10.
            bool[] KeyListTemp = new bool[23];
            for (int i = 0; i < KeyListTemp.Length; i++)
            {
                KeyListTemp[i] = false;
            }

            var nowState = Microsoft.Xna.Framework.Input.Keyboard.GetState();
            if (nowState.IsKeyDown(Keys.Up) == true)
            {
                KeyListTemp[0] = true;
            }
            if (nowState.IsKeyDown(Keys.Down) == true)
            {
                KeyListTemp[1] = true;
            }
            if (nowState.IsKeyDown(Keys.Right) == true)
            {
                KeyListTemp[2] = true;
            }
            if (nowState.IsKeyDown(Keys.Left) == true)
            {
                KeyListTemp[3] = true;
            }
            if (nowState.IsKeyDown(Keys.Back) == true)
            {
                KeyListTemp[4] = true;
            }
            if (nowState.IsKeyDown(Keys.Space) == true)
            {
                KeyListTemp[5] = true;
            }
            if (nowState.IsKeyDown(Keys.Z) == true)
            {
                KeyListTemp[6] = true;
            }
            if (nowState.IsKeyDown(Keys.X) == true)
            {
                KeyListTemp[7] = true;
            }
            if (nowState.IsKeyDown(Keys.A) == true)
            {
                KeyListTemp[9] = true;
            }
            if (nowState.IsKeyDown(Keys.B) == true)
            {
                KeyListTemp[10] = true;
            }
            if (nowState.IsKeyDown(Keys.C) == true)
            {
                KeyListTemp[8] = true;
            }
            if (nowState.IsKeyDown(Keys.D) == true)
            {
                KeyListTemp[11] = true;
            }
            if (nowState.IsKeyDown(Keys.E) == true)
            {
                KeyListTemp[12] = true;
            }
            if (nowState.IsKeyDown(Keys.F) == true)
            {
                KeyListTemp[13] = true;
            }
            if (nowState.IsKeyDown(Keys.G) == true)
            {
                KeyListTemp[14] = true;
            }
            if (nowState.IsKeyDown(Keys.H) == true)
            {
                KeyListTemp[15] = true;
            }
            if (nowState.IsKeyDown(Keys.I) == true)
            {
                KeyListTemp[16] = true;
            }
            if (nowState.IsKeyDown(Keys.J) == true)
            {
                KeyListTemp[17] = true;
            }
            if (nowState.IsKeyDown(Keys.S) == true)
            {
                KeyListTemp[18] = true;
            }
            if (nowState.IsKeyDown(Keys.Q) == true)
            {
                KeyListTemp[19] = true;
            }

            if (nowState.IsKeyDown(Keys.W) == true)
            {
                KeyListTemp[20] = true;
            }
            
            if (nowState.IsKeyDown(Keys.E) == true)
            {
                KeyListTemp[12] = true;
            }

            if (nowState.IsKeyDown(Keys.V) == true)
            {
                KeyListTemp[21] = true;
            }

            if (nowState.IsKeyDown(Keys.F1) == true)
            {
                KeyListTemp[22] = true;
            }

            #region キーボードのステータスをセット
            // Every slot is updated, pressed or not, so a key that was let go moves from ON to OFF
            // and its release can be seen once.
            for ( int i = 0; i < KeyListTemp.Length; i++ )
            {
                KeyBoardData[i].CalcData(KeyListTemp[i]);
            }
            #endregion

            var newstate = Microsoft.Xna.Framework.Input.Mouse.GetState();

            // Saved before the new read so BeforePoint and CurrentPoint together give this frame's
            // movement.
            BeforePoint = CurrentPoint;
            // For example, with a rate of 2, a window position of (640,360) becomes (320,180).
            CurrentPoint.X = (int)(newstate.Position.X / GV.AllSizeRate);
            CurrentPoint.Y = (int)(newstate.Position.Y / GV.AllSizeRate);
            if ( GV.P_Input.GetIsCursolMove() == true )             //カーソルが移動中の時は、クリックチェックはしない
            {
                Microsoft.Xna.Framework.Point nowpoint;    //今回の変位量
                Microsoft.Xna.Framework.Point finalpoint = new Microsoft.Xna.Framework.Point();   //最終移動量
                nowpoint = CurrentPoint;
                int WK_X, WK_Y;
                // Example: at (0,0) with a target of (300,400), the offset is (300,400) and d is
                // 500, so ratio is 30/500 = 0.06 and the cursor steps to (18,24). The int casts
                // drop the fractions.
                WK_X = (GV.P_Input.GetNextCurPosition().X - nowpoint.X);              //次の位置までの距離
                WK_Y = (GV.P_Input.GetNextCurPosition().Y - nowpoint.Y);              //次の位置までの距離
                double d, ratio;
                d = Math.Sqrt(WK_X * WK_X + WK_Y * WK_Y);          //移動距離
                if (d <= 50.0)        //移動量より距離が小さくなったら動きを止める
                {
                    // Once the cursor is within 50 units it jumps straight to the target, so a
                    // step of 30 always ends the glide instead of circling it. A speed of zero
                    // never closes a gap above 50, so that glide does not end.
                    finalpoint = GV.P_Input.GetNextCurPosition();
                    GV.P_Input.SetIsCursolMove(false);
                    // Clears the target so a stale point is not reused by a later glide.
                    GV.P_Input.SetNextCurPosition(0, 0);
                }
                else
                {
                    ratio = this.CursolMoveSpeed / d;      //割合・・・カーソルが移動する比率を作る
                    finalpoint.X = (int)(nowpoint.X + WK_X * ratio);
                    finalpoint.Y = (int)(nowpoint.Y + WK_Y * ratio);
                }

                // With ismove=false this warps at once and records BeforePoint; it is not a new
                // glide.
                GV.P_Input.SetCurPosition_ForInternal(finalpoint, false);          //目的の位置（移動中なので計算で求めた値）に移動
                Microsoft.Xna.Framework.Input.Mouse.SetPosition(finalpoint.X, finalpoint.Y);

                // The early return also skips the WaitFrame countdown at the end, so any click
                // wait stays paused until the glide finishes.
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);           //左クリック・右クリックをしていない状態にしておく
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                return;
            }
            else
            {
                // Cleared on every frame that has no glide.
                GV.P_Input.SetIsMouseButtonCricked(false);

                // LEFT is only reported for the frame right after a release; it drops back to OFF
                // here on the next frame.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) //１フレーム分リセットする
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                }
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT) //１フレーム分リセットする
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                }
                bool isClickReflect = false;
                // Only these transitions reach the state update below: a new press, a held press,
                // or a release after ON or PUSH. An idle OFF button with no press leaves the state
                // as it is.
                if (MouseLeftButton == BUTTONSTATUS.OFF && newstate.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)      //無→クリック（左）
                {
                    isClickReflect = true;
                }
                else if (MouseLeftButton == BUTTONSTATUS.ON && newstate.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)      //押下中→クリック（左）
                {
                    isClickReflect = true;
                }
                else if (MouseLeftButton == BUTTONSTATUS.ON || MouseLeftButton == BUTTONSTATUS.PUSH)                                       //クリック→無（左）
                {
                    if (newstate.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Released)
                    {
                        isClickReflect = true;
                    }
                }
                if ( isClickReflect == true )
                {
                    // The checks run in priority order: an active wait, then an active glide, then
                    // release-after-ON giving LEFT, then held giving ON, else OFF. A press during
                    // a wait or a glide is therefore dropped, not delayed.
                    if (WaitFrame != 0)                                     //1フレームは左クリックが出来ない
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    }
                    else if (IsCursolMove == true)                           //カーソルが動作中はクリックが出来ない
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    }
                    else if (newstate.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Released && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                    {
                        // The countdown is set on the GV.P_Input instance. When that is this
                        // object, the decrement at the end of this call leaves it at 1, so a press
                        // on the next frame is ignored.
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
                        GV.P_Input.WaitButtonInput(2);
                    }
                    else if (newstate.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
                    }
                    else
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    }

                }
                isClickReflect = false;
                // The right button goes through the same transitions and priority checks as the
                // left one, and it also uses the shared WaitFrame countdown.
                if (MouseRightButton == BUTTONSTATUS.OFF && newstate.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)      //無→クリック（右）
                {
                    isClickReflect = true;
                }
                else if (MouseRightButton == BUTTONSTATUS.ON && newstate.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)      //押下中→クリック（右）
                {
                    isClickReflect = true;
                }
                else if (MouseRightButton == BUTTONSTATUS.ON || MouseRightButton == BUTTONSTATUS.PUSH)                                       //クリック→無（右）
                {
                    if (newstate.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Released)
                    {
                        isClickReflect = true;
                    }
                }
                if (isClickReflect == true)
                {
                    if (WaitFrame != 0)                                     //1フレームは右クリックが出来ない
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                    }
                    else if (IsCursolMove == true)                           //カーソルが動作中はクリックが出来ない
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                    }
                    else if (newstate.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Released && GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);
                        GV.P_Input.WaitButtonInput(2);
                    }
                    else if (newstate.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
                    }
                    else
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                    }
                }
            }

            // Runs only on frames without a glide, because the glide branch returns earlier.
            if (WaitFrame != 0)             //クリック待機の更新
            {
                WaitFrame--;
            }
        }
        /// <summary>
        /// The int is stored as a float step length; see the glide branch in CheckInput for the
        /// effect of zero.
        /// </summary>
        public void SetCursolMoveSpeed(int speed)
        {
            this.CursolMoveSpeed = speed;
        }
        /// <summary>
        /// The enum value is used directly as an array index, so it must fall within 0 to 22. With
        /// syousai false the result is only ON or OFF; with true it also tells a fresh press, a
        /// held key and a release apart.
        /// </summary>
        public BUTTONSTATUS GetKeyboardData(KEYBOARDDATA key, bool syousai )
        {
            return KeyBoardData[(int)key].GetStatus(syousai);
        }

        /// <summary>
        /// Like SetCurPosition, but it skips the touch-screen check and does not overwrite
        /// Prev_Point, so the glide's own steps do not change the point ReturnCurPosition goes back
        /// to.
        /// </summary>
        void SetCurPosition_ForInternal(Microsoft.Xna.Framework.Point p, bool ismove)
        {
            if (ismove == true)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Microsoft.Xna.Framework.Input.Mouse.SetPosition(p.X, p.Y);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }

        /// <summary>
        /// Does nothing on a touch screen. With ismove true it only sets the target and CheckInput
        /// carries out the glide over later frames; with false it warps the mouse at once.
        /// </summary>
        public void SetCurPosition(Microsoft.Xna.Framework.Point p, bool ismove)
        {
            if (GV.IsTouchScreen) return;

            // Recorded before either branch so ReturnCurPosition can glide back here.
            Prev_Point_X = CurrentPoint.X;
            Prev_Point_Y = CurrentPoint.Y;

            if (ismove == true)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Microsoft.Xna.Framework.Input.Mouse.SetPosition(p.X, p.Y);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }
        /// <summary>
        /// Same behaviour as the Point overload, built from separate coordinates.
        /// </summary>
        public void SetCurPosition(int x,int y,bool ismove)
        {
            if (GV.IsTouchScreen) return;

            Prev_Point_X = CurrentPoint.X;
            Prev_Point_Y = CurrentPoint.Y;

            Microsoft.Xna.Framework.Point p = new Microsoft.Xna.Framework.Point(x, y);
            if (ismove == true)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Microsoft.Xna.Framework.Input.Mouse.SetPosition(p.X, p.Y);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }

        /// <summary>
        /// Glides back to the point saved by the last SetCurPosition call. That call saves the
        /// current point again, so after the glide ends, a second call returns to where the first
        /// one started.
        /// </summary>
        public void ReturnCurPosition()
        {
            SetCurPosition(Prev_Point_X, Prev_Point_Y, true);
        }

        public bool IsCurMove()
        {
            return IsCursolMove;
        }
        public Microsoft.Xna.Framework.Point GetNextCurPosition()
        {
            return NextCur_Posi;
        }
        /// <summary>
        /// Only changes the target; a glide still needs SetIsCursolMove(true) or SetCurPosition
        /// with ismove=true.
        /// </summary>
        public void SetNextCurPosition(int x,int y)
        {
            NextCur_Posi.X = x;
            NextCur_Posi.Y = y;
        }
        public void SetIsCursolMove(bool move)
        {
            IsCursolMove = move;
        }
        public bool GetIsCursolMove()
        {
            return IsCursolMove;
        }
        /// <summary>
        /// Passing false makes the system cursor visible; passing true only stores the flag.
        /// </summary>
        public void SetIsUseOrigCursol(bool isuse )
        {
            IsUseOrigCursol = isuse;
            if (IsUseOrigCursol == false)
            {
                System.Windows.Forms.Cursor.Show();
            }
        }
        public bool GetIsUseOrigCursol()
        {
            return IsUseOrigCursol;
        }
        public void SetIsMouseButtonCricked(bool iscrick)
        {
            IsMouseButtonCricked = iscrick;
        }
        /// <summary>
        /// Only the two mouse buttons are stored; any other value shows a message box and changes
        /// nothing.
        /// </summary>
        public void SetButtonData(BUTTONDATA button, BUTTONSTATUS status)
        {
            switch (button)
            {
                case BUTTONDATA.MOUSELEFT:
                    MouseLeftButton = status;
                    break;
                case BUTTONDATA.MOUSERIGHT:
                    MouseRightButton = status;
                    break;
                default:
                    MsgBox.Show("この値は設定されていません INPUTSYSTEM:SetButtonData");
                    break;
            }
        }
        public Microsoft.Xna.Framework.Point GetBeforeCurPoint()
        {
            return BeforePoint;
        }
        /// <summary>
        /// Returns the same point as GetBeforeCurPoint, since BeforePoint2 reads from _BeforePoint.
        /// </summary>
        public Microsoft.Xna.Framework.Point GetBeforeCurPointForXNAData()
        {
            return BeforePoint2;
        }
        /// <summary>
        /// In logical coordinates, already divided by GV.AllSizeRate.
        /// </summary>
        public Microsoft.Xna.Framework.Point GetCurPoint()
        {
            return CurrentPoint;
        }

        public Vector3 GetCursolVector3D()
        {
            MsgBox.Show("未実装です：GetCursolVector3D()");
            GetBeforeCurPointForXNAData();
            return new Vector3();
        }

        Plane CalcPlane(Vector3 va, Vector3 vb, Vector3 vc)
        {
            MsgBox.Show("未実装です：CalcPlane()");
            return new Plane();
        }
        /// <summary>
        /// カーソルの先に物体が存在するかどうかを求める
        /// </summary>
        public bool IsCursolCrossObject(Vector3[] vec)
        {
            MsgBox.Show("未実装です：IsCursolCrossObject()");
            return false;
        }

        public Vector3 GetCrossPointMouseAndObject(Vector3 v1,Vector3 v2,Vector3 v3)
        {
            MsgBox.Show("未実装です：GetCrossPointMouseAndObject()");

            return Vector3.Zero;
        }

        /// <summary>
        ///     平面の上にカーソルが追従しているかどうかを取得する。戻り値がtrueの時は、pointに座標が入る。
        /// TIPS：引数の頂点４つは、反時計回りに設定する。例A→B→D→Cなど。
        /// </summary>
        /// <param name="square">４つの点で構成される四角形</param>
        /// <param name="point">カーソルが存在する場合は、平面上のカーソル座標が入る。無い場合は空になる</param>
        /// <returns>カーソルが存在するかどうか</returns>
        public bool IsCursolOnSquare(Vector3[] square, ref Vector3 point)
        {
            // The quad is tested as two triangles, (0,1,2) and (1,3,2), which share edge 1–2 and
            // together cover it when the corners are ordered as the summary describes; square
            // needs at least four elements.
            Vector3[] v = new Vector3[3];
            v[0] = square[0];
            v[1] = square[1];
            v[2] = square[2];
            if (IsCursolCrossObject(v))
            {
                point = new Vector3();
                point = GetCrossPointMouseAndObject(v[0],v[1],v[2]);
                return true;
            }
            v[0] = square[1];
            v[1] = square[3];
            v[2] = square[2];
            if (IsCursolCrossObject(v))
            {
                point = new Vector3();
                point = GetCrossPointMouseAndObject(v[0], v[1], v[2]);

                point = new Vector3();
                return true;
            }

            return false;
        }


        public bool IsCursolOnCursol(Vector3 target, float range, ref Vector3 point)
        {
            MsgBox.Show("未実装です：IsCursolOnCursol()");
            return false;
        }
        public void CalcViewVolume()
        {
            MsgBox.Show("未実装です：CalcViewVolume()");
        }
        /// <summary>
        /// Keeps X, Y and Z as they are and drops W without dividing by it.
        /// </summary>
        Vector3 Convert(Vector4 a)
        {
            return new Vector3(a.X, a.Y, a.Z);
        }
        /// <summary>
        /// 対象が、ビューフラスタムにあるか調べる
        /// </summary>
        public bool IsTargetSphereInView(Vector3 target, float range)
        {
            MsgBox.Show("未実装です：IsTargetSphereInView()");
            return false;
        }

        /// <summary>
        /// Any value other than the two mouse buttons shows a message box and reads as OFF.
        /// </summary>
        public BUTTONSTATUS GetButtonData(BUTTONDATA button)
        {
            switch (button)
            {
                case BUTTONDATA.MOUSELEFT:
                    return MouseLeftButton;
                case BUTTONDATA.MOUSERIGHT:
                    return MouseRightButton;
                default:
                    MsgBox.Show("この値は設定されていません INPUTSYSTEM:GetButtonData");
                    return BUTTONSTATUS.OFF;
            }
        }


        /// <summary>
        /// ワールド座標から、スクリーンの位置を求める
        /// </summary>
        public Vector2 GetScreenPosiFromWorldPosi(Vector3 worldposi)
        {
            MsgBox.Show("未実装です：GetScreenPosiFromWorldPosi()");
            return Vector2.Zero;
        }
    }
    /// <summary>
    /// Two-frame history for one key, fed once per frame by CheckInput.
    /// </summary>
    public class KeyDataParam
    {
        BUTTONSTATUS CurrentStatus;
        BUTTONSTATUS BeforeStatus;

        /// <summary>
        /// Moves the current state into BeforeStatus first, so GetStatus always compares this frame
        /// with the one before it.
        /// </summary>
        public void CalcData(bool currentinput)
        {
            BeforeStatus = CurrentStatus;
            if (currentinput == true)
            {
                CurrentStatus = BUTTONSTATUS.ON;
            }
            else
            {
                CurrentStatus = BUTTONSTATUS.OFF;
            }
        }
        /// <summary>
        /// In detailed mode, the two frames give four results: ON after OFF is a fresh press (ON),
        /// ON after ON is held (PUSH), OFF after ON is a release (LEFT), and OFF after OFF stays
        /// OFF. Keyboard ON here means "just pressed", unlike the mouse, where ON means held.
        /// </summary>
        public BUTTONSTATUS GetStatus(bool syousai)
        {
            BUTTONSTATUS ret = BUTTONSTATUS.OFF;

            if (syousai == false)
            {
                if (CurrentStatus == BUTTONSTATUS.ON)
                {
                    ret = BUTTONSTATUS.ON;
                }
                else
                {
                    ret = BUTTONSTATUS.OFF;
                }
            }
            else
            {
                if (CurrentStatus == BUTTONSTATUS.ON)
                {
                    if (BeforeStatus == BUTTONSTATUS.ON)
                    {
                        ret = BUTTONSTATUS.PUSH;
                    }
                    else
                    {
                        ret = BUTTONSTATUS.ON;
                    }
                }
                else
                {
                    if (BeforeStatus == BUTTONSTATUS.OFF)
                    {
                        ret = BUTTONSTATUS.OFF;
                    }
                    else
                    {
                        ret = BUTTONSTATUS.LEFT;
                    }
                }
            }

            return ret;
        }
    }
}

/*
 * Parses a small line-based script into named textures and integer values. Load reads declarations
 * until a DRAW--- line, creating a Tex2D for each texture line and storing each int value. Reset
 * ends the created textures and drops the stored values, and End calls Reset. CodeParts links
 * script parts as a tree of child and sibling nodes.
 */
using System;
using JaldaFen;
using System.Collections.Generic;

namespace JaldaFen_SECOND
{
    public class DsScript: IDisposable
    {
        public enum VALUE_TYPE
        {
            INT,
            FLOAT,
            STRING,
            BOOL
        }

        /// <summary>
        /// Node in a child and sibling tree. End walks the child chain first, then the sibling
        /// chain, so ending the root ends everything linked below it.
        /// </summary>
        public class CodeParts : IDisposable
        {
            DsScript BaseScript;
            CodeParts ParentScriptPart;
            CodeParts SibScriptPart, ChildScriptPart;

            public CodeParts(DsScript basescript)
            {
                BaseScript = basescript;
            }
            public void Dispose()
            {
            }
            public void End()
            {
                Dispose();
                if (ChildScriptPart != null)
                    ChildScriptPart.End();

                if(SibScriptPart != null)
                    SibScriptPart.End();
            }
        }

        List<Tex2D> TexData;
        List<string> TexDataName;
        List<object> Values;
        List<string> ValueName;

        CodeParts Codes;

        public DsScript()
        {
            TexData = new List<Tex2D>();
            Values = new List<object>();
            ValueName = new List<string>();
        }

        public void Load(string code)
        {
            string[] lines = code.Split('\n');

            int v = 0;
            // Each pass handles one line, and v only moves forward, so every line is read at most
            // once.
            while (v < lines.Length)
            {
                string[] words = DdString.DivideString(lines[v]);

                if (words.Length == 0)
                {
                    v++;
                    continue;
                }

                // GLOBAL--- marks the declaration section and is skipped. DRAW--- ends parsing and
                // leaves the lines after it unread.
                if (words[0] == "GLOBAL---")
                {
                    v++;
                    continue;
                }

                if (words[0] == "DRAW---")
                {
                    v++;
                    return;
                }

                // A declaration needs a type, a name, "=" and a value.
                if (words.Length < 4)
                {
                    MsgBox.Show("コードエラーです：" + lines[v]);
                    v++;
                    continue;
                }

                //宣言部
                if(words[0] == "Tex2D")
                {
                    // A texture line is Tex2D, a name, "=", then six integers, for example Tex2D
                    // back = 8 1 0 0 512 128. A wrong third word only shows the error, and parsing
                    // goes on.
                    if (words[2] != "=")
                        MsgBox.Show("コードエラーです：" + words[2]);

                    ValueName.Add(words[1]);
                    // If the first argument is not a number, the name is still added but no
                    // texture is created.
                    int first = 0;
                    if(int.TryParse(words[3],out first))
                    {
                        int arg1 = int.Parse(words[3]);
                        int arg2 = int.Parse(words[4]);
                        int arg3 = int.Parse(words[5]);
                        int arg4 = int.Parse(words[6]);
                        int arg5 = int.Parse(words[7]);
                        int arg6 = int.Parse(words[8]);

                        TexData.Add(new Tex2D(arg1, arg2, arg3, arg4, arg5, arg6));
                    }
                }else if (words[0] == "int")
                {
                    if (words[2] != "=")
                        MsgBox.Show("コードエラーです：" + words[2]);

                    // ValueName is shared between Tex2D and int declarations, so its indices do
                    // not line up with Values. A value that is not a number shows the code error
                    // and adds no value.
                    int value = 0;
                    if (int.TryParse(words[3], out value))
                        Values.Add(value);
                    else
                        MsgBox.Show("コードエラーです：" + words[3]);
                    ValueName.Add(words[1]);
                }
                else
                {
                    MsgBox.Show("コードエラーです：" + words[0]);
                }

                v++;
            }
        }

        public void Run()
        {
        }

        public void Reset()
        {
            // Each texture is ended before the list is cleared, and then both lists are dropped.
            if (TexData != null)
            {
                for (int i = 0; i < TexData.Count; i++)
                {
                    DdFunc.End(TexData[i]);
                }
                TexData.Clear();
            }
            TexData = null;

            if (Values != null)
                Values.Clear();
            Values = null;
        }

        public void End()
        {
            Reset();
            Dispose();
        }

        public void Dispose()
        {
        }
    }
}

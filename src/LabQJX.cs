/*
 * Writes a panel's layout and its button records to a binary stream, and reads them back. Save
 * writes left, width and AnchoredPosition0, then the button count, then each button's names, type,
 * position, counters, flag and four length-prefixed lists. Load reads the same fields in the same
 * order, so a change to one method needs the matching change in the other. AnchoredPosition,
 * currentSubPanelQJX, subPanelQJX, gmeCenter, isAlphaing and translateControl are not written, so
 * loaded buttons keep their defaults for those fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using static Lab3D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class LabQJX
{

    public float left;
    public float width;

    public Vector2 AnchoredPosition0;
    public Vector2 AnchoredPosition;

    public List<QJXButton> buttons = new List<QJXButton>();

    public string currentSubPanelQJX="";

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Save(BinaryWriter bw)
    {
        // The order of these writes is the stream format, and Load consumes the values in exactly
        // this sequence.
        bw.Write(left);
        bw.Write(width);
        bw.Write(AnchoredPosition0.x);
        bw.Write(AnchoredPosition0.y);

        // The count tells Load how many button records follow. With no buttons, only this zero is
        // written after the header.
        bw.Write(buttons.Count);
        foreach (var btn in buttons)
        {
            // BinaryWriter.Write(string) writes a length-prefixed string and throws on null, so
            // each name field must be non-null here.
            bw.Write(btn.prefabBtnName);
            bw.Write(btn.gmeObjBtnName);

            bw.Write(btn.gmeObjPrefabName);

            bw.Write(btn.type);

            bw.Write(btn.anchoredPosition.x);
            bw.Write(btn.anchoredPosition.y);

            bw.Write(btn.Count0);
            bw.Write(btn.Count);
            bw.Write(btn.isCreating);

            // Each list is written as its element count followed by its elements. For example, an
            // empty list takes only the four-byte count.
            bw.Write(btn.intDates.Count);
            for (int t = 0;t<btn.intDates.Count;t++)
            {
                bw.Write(btn.intDates[t]);
            }
            bw.Write(btn.floatDates.Count);
            for (int m = 0; m < btn.floatDates.Count;m++)
            {
                bw.Write(btn.floatDates[m]);
            }
            bw.Write(btn.strDates.Count);
            for (int m = 0; m < btn.strDates.Count;m++)
            {
                bw.Write(btn.strDates[m]);
            }
            bw.Write(btn.vector3Dates.Count);

            for (int m = 0; m < btn.vector3Dates.Count;m++)
            {
                // Each Vector3 is stored as three consecutive floats in the order x, y, z.
                bw.Write(btn.vector3Dates[m].x);
                bw.Write(btn.vector3Dates[m].y);
                bw.Write(btn.vector3Dates[m].z);
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Load(BinaryReader br)
    {

        left = br.ReadSingle();
        width = br.ReadSingle();
        AnchoredPosition0.x = br.ReadSingle();
        AnchoredPosition0.y = br.ReadSingle();

        // Load adds records to buttons without clearing it first, so loading into a non-empty list
        // keeps the earlier entries.
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            // Each record starts from a new QJXButton, so any field the stream does not carry
            // stays at its default value.
            QJXButton btn = new QJXButton();
            btn.prefabBtnName = br.ReadString();
            btn.gmeObjBtnName = br.ReadString();
            btn.gmeObjPrefabName = br.ReadString();

            btn.type = br.ReadInt32();

            btn.anchoredPosition.x = br.ReadSingle();
            btn.anchoredPosition.y = br.ReadSingle();

            btn.Count0 = br.ReadInt32();
            btn.Count = br.ReadInt32();
            btn.isCreating = br.ReadBoolean();

            float dateCount = br.ReadInt32();
            for (int j = 0; j < dateCount; j++)
            {
                btn.intDates.Add(br.ReadInt32());
            }
            dateCount = br.ReadInt32();
            for (int j = 0; j < dateCount; j++)
            {
                btn.floatDates.Add(br.ReadSingle());
            }
            dateCount = br.ReadInt32();
            for (int j = 0; j < dateCount; j++)
            {
                btn.strDates.Add(br.ReadString());
            }

            dateCount = br.ReadInt32();
            for (int j = 0; j < dateCount; j++)
            {
                float x;
                float y;
                float z;
                x = br.ReadSingle();
                y = br.ReadSingle();
                z = br.ReadSingle();

                btn.vector3Dates.Add(new Vector3(x, y, z));
            }

            buttons.Add(btn);
        }
    }


    public partial class QJXButton
    {
        /// <summary>
        /// One button's saved state. Its lists are created with the object, so Load can add entries
        /// to them directly.
        /// </summary>
        public string prefabBtnName;
        public string gmeObjBtnName;

        public string gmeObjPrefabName;
        public string subPanelQJX;
        public int type;
        public Vector2 anchoredPosition;
        public GameObject gmeCenter;
        public int Count0;
        public int Count;

        public bool isCreating;
        public bool isAlphaing;
        public TranslateControl translateControl;
        public List<int> intDates = new List<int>();
        public List<float> floatDates = new List<float>();
        public List<string> strDates = new List<string>();
        public List<Vector3> vector3Dates = new List<Vector3>();
    }
}

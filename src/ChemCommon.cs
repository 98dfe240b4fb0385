/*
 * Holds global chemistry data for the lab. LoadChemic and LoadChemFCS parse CRLF-separated text
 * into the static lists all_yp (substances) and all_fcs (reactions), and Init runs both from two
 * Resources text assets, substances first. After loading, the lookup helpers scan these lists, or
 * a ChemContainer's yp list, in order and return the first matching index or -1. The container
 * checks compare a reaction's species with container entries that have positive yp_mol values, and
 * GetNongDu_CO2 also writes gas volumes back into the container. NormalSymbol_To_UpDownSymbol
 * rewrites plain formula text with Unicode subscript and superscript digits and charge signs.
 */
using System;
using System.IO;
using UnityEngine;

public static class ChemCommon {
    public static float fRunSpeed = 1f;
    public static float fRongJieSpeed = 1f;
    public static float fTalmeRelSpeed = 1f;
    public static float fQiPaoRate = 1f;
    public static float fChenDianRate = 1f;

    public static ChemDiscoveryNotes chemDiscoveryNotes = new ChemDiscoveryNotes(); //发现笔记

    public static int FcsStyle = 1;
    /// <summary>
    /// Integer state codes compared with ChemYP.i_wutai, as GetNongDu_CO2 does with WUTAI_QITI; the
    /// string field wutai used by the lookup overloads is a separate key.
    /// </summary>
    public static int WUTAI_NULL = 0;
    public static int WUTAI_GUTI = 1;
    public static int WUTAI_YETI = 2;
    public static int WUTAI_QITI = 3;
    public static int WUTAI_RONGJIE = 4;
    public static int WUTAI_LIZI = 5;
    public static int WUTAI_ZHISHIJI = 6;

    /// <summary>
    /// Substance table rebuilt from scratch by each LoadChemic call; indexes returned by
    /// allyp_symbol_to_index point into this list, so they go stale after a reload.
    /// </summary>
    public static System.Collections.Generic.List<ChemYP> all_yp = new System.Collections.Generic.List<ChemYP>();
    /// <summary>
    /// Until LoadChemic runs this is a blank ChemYP and the three water colour fields below are 0;
    /// LoadChemic points it at a list entry and copies that entry's 0–1 colour channels into them.
    /// </summary>
    public static ChemYP yp_shui = new ChemYP();
    public static float water_color_r = 0;
    public static float water_color_g = 0;
    public static float water_color_b = 0;

    /// <summary>
    /// Reaction table rebuilt by each LoadChemFCS call and searched by NameToIndexALLFCS.
    /// </summary>
    public static System.Collections.Generic.List<ChemFCS> all_fcs = new System.Collections.Generic.List<ChemFCS>();

    public static System.Collections.Generic.List<LogicDaoGuan> logicDaoGuans = new System.Collections.Generic.List<LogicDaoGuan>();

    //化学式中的数字及其上下标
    static readonly string[] strDigit = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
    /// <summary>
    /// The three digit arrays are aligned by position, so Array.IndexOf on strDigit gives the digit
    /// value that picks the same slot in strDownDigit or strUpDigit; every replacement is one
    /// UTF-16 character, so the symbol's length and the loop index stay valid while it is
    /// rewritten.
    /// </summary>
    static readonly string[] strDownDigit = { "₀", "₁", "₂", "₃", "₄", "₅", "₆", "₇", "₈", "₉" };
    static readonly string[] strUpDigit = { "⁰", "¹", "²", "³", "⁴", "⁵", "⁶", "⁷", "⁸", "⁹" };
    static readonly string strPlus = "+";
    static readonly string strMinus = "-";
    static readonly string strUpPlus = "⁺";
    static readonly string strUpMinus = "⁻";
    static readonly string strSpace = " ";
    /// <summary>
    /// A digit right after any of these characters, letters or a closing bracket, counts as
    /// following an element or group, e.g. the 2 in Ca(OH)2.
    /// </summary>
    static readonly string strLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz)]";
    /// <summary>
    /// Letters after which a digit stays a subscript even when a charge follows, so NH4+ becomes
    /// NH₄⁺ rather than NH⁴⁺.
    /// </summary>
    static readonly string strDownBeforeCharge = "HO";

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int NameToIndexALLFCS(string name) {
        for (int i = 0; i < all_fcs.Count; ++i) {
            if (name == all_fcs[i].name) {
                return i;
            }
        }
        return -1;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void LoadChemic(string strChemic) {
        all_yp.Clear();
        // Only CRLF separates lines here, so text with bare LF endings arrives as a single line
        // and no record is read.
        string[] strLine = strChemic.Split(new string[] { "\r\n" }, StringSplitOptions.None); //读取所有行

        int i = 1;
        ChemYP chemYP;
        while (i < strLine.Length) {
            if (!strLine[i].StartsWith("#")) {
                //结束
                break;
            }

            //新物质
            chemYP = new ChemYP();
            i++;

            //字段顺序
            chemYP.name = strLine[i++];
            chemYP.symbol = strLine[i++];
            chemYP.iDengJi = int.Parse(strLine[i++]);
            chemYP.strFenLei = strLine[i++];
            chemYP.fenziliang = float.Parse(strLine[i++]);
            chemYP.huahejia = float.Parse(strLine[i++]);
            chemYP.wutai = strLine[i++];
            chemYP.subWuTai = strLine[i++];
            chemYP.material = strLine[i++];
            chemYP.prefab = strLine[i++];
            chemYP.keLiSize = float.Parse(strLine[i++]);
            chemYP.UVSize = float.Parse(strLine[i++]);
            chemYP.i_wutai = int.Parse(strLine[i++]);
            chemYP.yangshi = ""; //表中没有样式行

            // Colour channels are stored as 0–255 in the text and scaled to 0–1, e.g. 128 becomes
            // about 0.502.
            chemYP.color_R = float.Parse(strLine[i++]) / 255.0f;
            chemYP.color_G = float.Parse(strLine[i++]) / 255.0f;
            chemYP.color_B = float.Parse(strLine[i++]) / 255.0f;
            chemYP.color_A = float.Parse(strLine[i++]) / 255.0f;

            chemYP.midu = float.Parse(strLine[i++]);
            chemYP.rongdian = float.Parse(strLine[i++]);
            chemYP.feidian = float.Parse(strLine[i++]);
            chemYP.a_rongjiedu = strLine[i++];
            chemYP.d_rongjiedu = float.Parse(strLine[i++]);

            all_yp.Add(chemYP);
        }

        //为水创建（复制）静态变量
        //为了在界面等其他文件中方便引用这个名字做的改动。
        yp_shui = all_yp[allyp_symbol_to_index(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31698))];
        water_color_r = yp_shui.color_R;
        water_color_g = yp_shui.color_G;
        water_color_b = yp_shui.color_B;
        Debug.Log("chem db has #...");
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void SaveChemic(string strChemic) {
        // FileMode.Create replaces any existing file. This binary layout differs from the text
        // LoadChemic reads: it adds type and yangshi and begins with type, strFenLei and iDengJi.
        FileStream file = new FileStream(strChemic, FileMode.Create);

        BinaryWriter binWriter = new BinaryWriter(file);
        // Records are written back to back with no count or separator, so a reader must know the
        // field order and read until the stream ends; BinaryWriter prefixes each string with its
        // length.
        for (int i = 0; i < all_yp.Count; i++) {
            binWriter.Write(all_yp[i].type);
            binWriter.Write(all_yp[i].strFenLei);
            binWriter.Write(all_yp[i].iDengJi);
            binWriter.Write(all_yp[i].name);
            binWriter.Write(all_yp[i].symbol);
            binWriter.Write(all_yp[i].fenziliang);
            binWriter.Write(all_yp[i].huahejia);
            binWriter.Write(all_yp[i].wutai);
            binWriter.Write(all_yp[i].subWuTai);
            binWriter.Write(all_yp[i].material);
            binWriter.Write(all_yp[i].prefab);
            binWriter.Write(all_yp[i].keLiSize);
            binWriter.Write(all_yp[i].UVSize);
            binWriter.Write(all_yp[i].i_wutai);
            binWriter.Write(all_yp[i].yangshi);
            binWriter.Write(all_yp[i].color_R);
            binWriter.Write(all_yp[i].color_G);
            binWriter.Write(all_yp[i].color_B);
            binWriter.Write(all_yp[i].color_A);
            binWriter.Write(all_yp[i].midu);
            binWriter.Write(all_yp[i].rongdian);
            binWriter.Write(all_yp[i].feidian);
            binWriter.Write(all_yp[i].a_rongjiedu);
            binWriter.Write(all_yp[i].d_rongjiedu);
        }
        binWriter.Flush();
        binWriter.Close();
        file.Close();
        return;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void LoadChemFCS(string strChemFCS) {
        all_fcs.Clear();
        //默认标准格式
        string[] strLine = strChemFCS.Split(new string[] { "\r\n" }, StringSplitOptions.None); //读取所有行

        int i = 1;
        ChemFCS chemFCS;
        while (i < strLine.Length) {
            if (strLine[i].StartsWith("#")) {
                //新反应
                chemFCS = new ChemFCS();
                // After the # line come 25 fixed field lines, then 6 lines per reactant and 6 per
                // product; e.g. 2 reactants and 1 product take 1 + 25 + 12 + 6 = 44 lines.
                i++;

                //字段顺序
                chemFCS.type = int.Parse(strLine[i++]);
                chemFCS.name = strLine[i++];
                chemFCS.reactantCount = int.Parse(strLine[i++]);
                chemFCS.productCount = int.Parse(strLine[i++]);

                chemFCS.fHeat = float.Parse(strLine[i++]);
                chemFCS.strCondition = strLine[i++];

                chemFCS.fSpeed = float.Parse(strLine[i++]);
                chemFCS.fSpeed_T_A = float.Parse(strLine[i++]);
                chemFCS.fSpeed_T_B = float.Parse(strLine[i++]);
                chemFCS.fSpeed_T_Min = float.Parse(strLine[i++]);
                chemFCS.fSpeed_T_Max = float.Parse(strLine[i++]);

                chemFCS.fBalance = float.Parse(strLine[i++]);
                chemFCS.strBalanceType = strLine[i++];

                chemFCS.strReactionType = strLine[i++];

                chemFCS.strPhenomenon = strLine[i++];
                chemFCS.fPhenomenon_A = float.Parse(strLine[i++]);
                chemFCS.fPhenomenon_B = float.Parse(strLine[i++]);
                chemFCS.fPhenomenon_Min = float.Parse(strLine[i++]);
                chemFCS.fPhenomenon_Max = float.Parse(strLine[i++]);

                chemFCS.fData1 = float.Parse(strLine[i++]);
                chemFCS.fData2 = float.Parse(strLine[i++]);
                chemFCS.fData3 = float.Parse(strLine[i++]);
                chemFCS.strData1 = strLine[i++];
                chemFCS.strData2 = strLine[i++];
                chemFCS.strData3 = strLine[i++];

                // The per-species arrays on ChemFCS are written by index and not created here, so
                // they must already have room for reactantCount and productCount entries.
                for (int j = 0; j < chemFCS.reactantCount; j++) {
                    chemFCS.strReactant[j] = strLine[i++];
                    chemFCS.iReactant[j] = int.Parse(strLine[i++]);
                    chemFCS.fReactantSpeed_ND_A[j] = float.Parse(strLine[i++]);
                    chemFCS.fReactantSpeed_ND_B[j] = float.Parse(strLine[i++]);
                    chemFCS.fReactantSpeed_ND_Min[j] = float.Parse(strLine[i++]);
                    chemFCS.fReactantSpeed_ND_Max[j] = float.Parse(strLine[i++]);
                }

                for (int j = 0; j < chemFCS.productCount; j++) {
                    chemFCS.strProduct[j] = strLine[i++];
                    chemFCS.iProduct[j] = int.Parse(strLine[i++]);
                    chemFCS.fProductSpeed_ND_A[j] = float.Parse(strLine[i++]);
                    chemFCS.fProductSpeed_ND_B[j] = float.Parse(strLine[i++]);
                    chemFCS.fProductSpeed_ND_Min[j] = float.Parse(strLine[i++]);
                    chemFCS.fProductSpeed_ND_Max[j] = float.Parse(strLine[i++]);
                }

                all_fcs.Add(chemFCS);
            }
            else if (strLine[i].StartsWith("END")) {
                //结束
                break;
            }
            else {
                //跳过其他行
                i++;
            }
        }
        Debug.Log("chem db has # in fcs ...");
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void Init() {
        // Both names resolve under a Unity Resources folder; substances load before reactions.
        TextAsset textChemic = Resources.Load<TextAsset>("lab3d_script_chem_content");
        LoadChemic(textChemic.text);
        TextAsset testChemFCS = Resources.Load<TextAsset>("lab3d_script_chem_fcs");
        LoadChemFCS(testChemFCS.text);

    }

    //负数 失败
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int ypname_to_index_in_ChemContainer_Ignore_SubWutai(ChemContainer chemContainer, string ypname) {
        // Matches on a prefix: the last character of ypname is dropped, so Cl- matches the first
        // container entry whose symbol starts with Cl, which could be Cl2 if it comes earlier; an
        // empty ypname makes Substring throw ArgumentOutOfRangeException.
        int iIndex = -1;
        for (int i = 0; i < chemContainer.yp.Count; i++) {
            if (chemContainer.yp[i].symbol.StartsWith(ypname.Substring(0, ypname.Length - 1))) //比如氯离子，反应时忽略质量，括号内 或者说 仅比对符号的前n-1个字母
            {
                iIndex = i;
                break;
            }
        }
        return iIndex;
    }

    //负数 失败
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int ypname_to_index_in_ChemContainer(ChemContainer chemContainer, string ypname) {
        // Exact symbol match that ignores wutai; the first match in container order wins.
        int iIndex = -1;
        for (int i = 0; i < chemContainer.yp.Count; i++) {
            if (chemContainer.yp[i].symbol == ypname) {
                iIndex = i;
                break;
            }
        }
        return iIndex;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int ypname_to_index_in_ChemContainer(ChemContainer chemContainer, string ypname, string strWuTai) {
        // An empty state string falls back to the symbol-only overload.
        if (strWuTai == "") {
            return ypname_to_index_in_ChemContainer(chemContainer, ypname);
        }

        int iIndex = -1;
        for (int i = 0; i < chemContainer.yp.Count; i++) {
            // Entries with the right symbol but another wutai are skipped, so the result is the
            // first entry matching both, or -1.
            if (chemContainer.yp[i].symbol != ypname) {
                continue;
            }
            if (chemContainer.yp[i].wutai != strWuTai) {
                iIndex = -1;
                continue;
            }
            //else 两个条件都符合才返回
            iIndex = i;
            break;
        }
        return iIndex;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int allyp_symbol_to_index(string yp_symbol) {
        // Exact symbol match over all_yp that ignores wutai; the first match wins, -1 if none.
        int iIndex = -1;
        for (int i = 0; i < all_yp.Count; i++) {
            if (all_yp[i].symbol == yp_symbol) {
                iIndex = i;
                break;
            }
        }
        return iIndex;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static int allyp_symbol_to_index(string yp_symbol, string strWuTai) {
        int index = -1;

        // Same rule as the container overload: an empty wutai means symbol only, otherwise symbol
        // and wutai must both match.
        if (strWuTai == "") {
            return allyp_symbol_to_index(yp_symbol);
        }

        for (int i = 0; i < all_yp.Count; i++) {
            if (all_yp[i].symbol != yp_symbol) {
                continue;
            }
            if (all_yp[i].wutai != strWuTai) {
                index = -1;
                continue;
            }
            //else
            index = i;
            break;
        }
        return index;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static float GetNongDu_CO2(ChemContainer chemContainer, int s) {
        float fSum = 0;
        //累计所有气体体积
        for (int i = 0; i < chemContainer.yp.Count; i++) {
            if (chemContainer.yp[i].i_wutai != WUTAI_QITI) {
                continue;
            }
            // Refreshes yp_tiji for every gas entry as moles times Lab3D.standardV times 1000;
            // non-gas entries keep their old yp_tiji.
            chemContainer.yp_tiji[i] = chemContainer.yp_mol[i] * Lab3D.standardV * 1000;
            fSum += chemContainer.yp_tiji[i];
        }
        // Moles of entry s over the summed gas volume, times 1000; e.g. gases of 0.1 and 0.3 mol
        // give fSum = 400 × standardV, so for the 0.1 mol entry the result is 0.1 / (400 ×
        // standardV) × 1000 = 0.25 / standardV. With no gas fSum is 0 and float division yields
        // infinity or NaN instead of throwing.
        return chemContainer.yp_mol[s] / fSum * 1000;
    }

    //判断容器中是否有全部反应物
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static bool isAllFYW_In_FCS(ChemContainer chemContainer, ChemFCS chemFCS) {
        // Counts reactants that have a prefix-matching container entry with positive moles; a
        // matching entry at 0 mol does not end the search for that reactant.
        int s = 0;
        for (int i = 0; i < chemFCS.reactantCount; i++) {
            for (int j = 0; j < chemContainer.yp.Count; j++) {
                if (chemContainer.yp[j].symbol.StartsWith(chemFCS.strReactant[i].Substring(0, chemFCS.strReactant[i].Length - 1))) {
                    //括号内 或者说 仅比对符号的前n-1个字母
                    if (chemContainer.yp_mol[j] > 0) {
                        s++;
                        break;
                    }
                }
            }
        }
        // The break lets s grow at most once per reactant, so equality means each reactant was
        // found; a reaction with no reactants returns true.
        if (s == chemFCS.reactantCount) {
            return true;
        }
        else {
            return false;
        }
    }

    //判断容器中是否有全部生成物
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static bool isAllSCW_In_FCS(ChemContainer chemContainer, ChemFCS chemFCS) {
        // Unlike the reactant check, products need an exact symbol match, again with positive
        // moles; zero products returns true.
        int s = 0;
        for (int i = 0; i < chemFCS.productCount; i++) {
            for (int j = 0; j < chemContainer.yp.Count; j++) {
                if (chemContainer.yp[j].symbol == chemFCS.strProduct[i]) {
                    if (chemContainer.yp_mol[j] > 0) {
                        s++;
                        break;
                    }
                }
            }
        }
        if (s == chemFCS.productCount) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Only the ASCII plus and minus count, so characters already turned into ⁺ or ⁻ are not
    /// converted again.
    /// </summary>
    static bool IsChargeSymbol(string strChar) {
        return strChar == strPlus || strChar == strMinus;
    }

    public static string StringFromBase(string id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); }

    /// <summary>
    /// Walks the string left to right and replaces characters in place, so later checks see earlier
    /// replacements; e.g. Fe3+ becomes Fe³⁺, H2O becomes H₂O, SO4 2- becomes SO₄ 2⁻, and the
    /// leading 2 of 2H2O is left plain.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string NormalSymbol_To_UpDownSymbol(string strSymbol) {
        for (int i = 0; i < strSymbol.Length; i++) {
            string strChar = strSymbol.Substring(i, 1);
            if (IsChargeSymbol(strChar)) {
                //电荷符号：位于末尾，或后面是空格、电荷符号时，改为上标
                if (i == 0 || strSymbol.Substring(i - 1, 1) == strSpace) {
                    continue;
                }
                // Otherwise a sign becomes superscript only at the end, before a space or before
                // another sign, so both signs of a trailing ++ convert while a hyphen between
                // letters stays.
                if (i == strSymbol.Length - 1
                    || strSymbol.Substring(i + 1, 1) == strSpace
                    || IsChargeSymbol(strSymbol.Substring(i + 1, 1))) {
                    string strUp = strChar == strPlus ? strUpPlus : strUpMinus;
                    strSymbol = strSymbol.Substring(0, i) + strUp + strSymbol.Substring(i + 1, strSymbol.Length - i - 1);
                }
            }
            else {
                int iDigit = Array.IndexOf(strDigit, strChar);
                if (iDigit < 0 || i == 0) {
                    continue;
                }
                string strPrev = strSymbol.Substring(i - 1, 1);
                // A digit after a space starts a separate number, like the 2 in SO4 2-, and stays
                // plain.
                if (strPrev == strSpace) {
                    continue;
                }
                bool isLast = i == strSymbol.Length - 1;
                // The next character has not been visited yet, so it still holds any ASCII sign
                // that this test looks for.
                bool isBeforeCharge = !isLast && IsChargeSymbol(strSymbol.Substring(i + 1, 1));
                bool isUp;
                if (strLetters.Contains(strPrev)) {
                    //元素符号后的数字为下标，离子电荷前的数字为上标
                    isUp = isBeforeCharge && !strDownBeforeCharge.Contains(strPrev);
                }
                else if (isLast) {
                    // A final digit after a non-letter is a subscript, e.g. the 0 of C10 once the
                    // 1 has become ₁.
                    isUp = false;
                }
                else if (isBeforeCharge) {
                    isUp = true;
                }
                else {
                    //紧跟在下标数字后的数字仍为下标
                    int iPrevDown = Array.IndexOf(strDownDigit, strPrev);
                    // Otherwise a digit continues a subscript number only after ₁ to ₆; e.g.
                    // C12H22 gives C₁₂H₂₂, while after ₀, ₇, ₈, ₉ or a superscript the digit stays
                    // plain.
                    if (iPrevDown < 1 || iPrevDown > 6) {
                        continue;
                    }
                    isUp = false;
                }
                string strNew = isUp ? strUpDigit[iDigit] : strDownDigit[iDigit];
                strSymbol = strSymbol.Substring(0, i) + strNew + strSymbol.Substring(i + 1, strSymbol.Length - i - 1);
            }
        }//结束于字符串。

        return strSymbol;
    }

    /// <summary>
    /// Plain data holder with two parallel sets of fields suffixed 1 and 2 (daoGuan, LinkNO,
    /// labObj, isUnderLiquid, send_mol); instances are kept in the static logicDaoGuans list.
    /// </summary>
    public class LogicDaoGuan {
        public LabObject daoGuan1;
        public LabObject daoGuan2;
        public int daoGuan1LinkNO;
        public int daoGuan2LinkNO;
        public LabObject labObj1;
        public LabObject labObj2;
        public bool isUnderLiquid1;
        public bool isUnderLiquid2;
        public float send_mol1;
        public float send_mol2;
    }
}

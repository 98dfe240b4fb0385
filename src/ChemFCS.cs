/*
 * Describes one reaction as a header, up to ten reactant and ten product entries held in parallel
 * arrays at the same index, and a run of scalar rate, heat, balance, phenomenon and data fields.
 * Save writes the header, then reactantCount reactant entries, then productCount product entries,
 * then the scalars. Load reads them back in the same order, so the counts stored in the header
 * decide how many entries follow. Copy moves the same values between instances without sharing the
 * arrays.
 */
using System.IO;
using UnityEngine;

public class ChemFCS
{
	public int type;

	public string name;

	public int reactantCount;

	public int productCount;

	public bool isEnabled;

	/// <summary>
	/// Defaults to true and is neither saved nor loaded, so a reaction read from a stream keeps
	/// true until code sets it; Copy does carry it over.
	/// </summary>
	public bool canBeShow = true;

	public string[] strReactant;

	public string[] strProduct;

	public int[] iReactant;

	public int[] iProduct;

	public float[] fReactantSpeed_ND_A;

	public float[] fReactantSpeed_ND_B;

	public float[] fReactantSpeed_ND_Min;

	public float[] fReactantSpeed_ND_Max;

	public float[] fProductSpeed_ND_A;

	public float[] fProductSpeed_ND_B;

	public float[] fProductSpeed_ND_Min;

	public float[] fProductSpeed_ND_Max;

	public float fHeat;

	public string strCondition;

	public float fSpeed;

	public float fSpeed_T_A;

	public float fSpeed_T_B;

	public float fSpeed_T_Min;

	public float fSpeed_T_Max;

	public float fBalance;

	public string strBalanceType;

	public string strReactionType;

	public string strPhenomenon;

	public float fPhenomenon_A;

	public float fPhenomenon_B;

	public float fPhenomenon_Min;

	public float fPhenomenon_Max;

	/// <summary>
	/// Not part of the stream written by Save; only Copy transfers it between instances.
	/// </summary>
	public float fLastMol;

	public float fData1;

	public float fData2;

	public float fData3;

	public string strData1;

	public string strData2;

	public string strData3;

	// A reaction has at most 10 reactants and 10 products (the kernel works on arrays of 10); a
	// reaction starts enabled, and the copies the kernel makes for each container are enabled too.
	public ChemFCS ()
	{
		strReactant = new string[10]; strProduct = new string[10]; iReactant = new int[10]; iProduct = new int[10];
		fReactantSpeed_ND_A = new float[10]; fReactantSpeed_ND_B = new float[10]; fReactantSpeed_ND_Min = new float[10]; fReactantSpeed_ND_Max = new float[10];
		fProductSpeed_ND_A = new float[10]; fProductSpeed_ND_B = new float[10]; fProductSpeed_ND_Min = new float[10]; fProductSpeed_ND_Max = new float[10];
		isEnabled = true;
	}

	[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Save (BinaryWriter bw)
	{
		int i;
		bw.Write (type);
		bw.Write (name);
		bw.Write (reactantCount);
		bw.Write (productCount);
		bw.Write (isEnabled);
		// Only the first reactantCount slots are written, each as a length-prefixed string, an
		// Int32 and four singles: for two reactants that is two strings plus 2 × 20 = 40 fixed
		// bytes.
		for (i = 0; i < reactantCount; i++) {
			bw.Write (strReactant [i]);
			bw.Write (iReactant [i]);
			bw.Write (fReactantSpeed_ND_A [i]);
			bw.Write (fReactantSpeed_ND_B [i]);
			bw.Write (fReactantSpeed_ND_Min [i]);
			bw.Write (fReactantSpeed_ND_Max [i]);
		}
		for (i = 0; i < productCount; i++) {
			bw.Write (strProduct [i]);
			bw.Write (iProduct [i]);
			bw.Write (fProductSpeed_ND_A [i]);
			bw.Write (fProductSpeed_ND_B [i]);
			bw.Write (fProductSpeed_ND_Min [i]);
			bw.Write (fProductSpeed_ND_Max [i]);
		}
		// The scalar tail follows the product entries with no count or marker, so a new field must
		// be added at the same spot in Load.
		bw.Write (fHeat);
		bw.Write (strCondition);
		bw.Write (fSpeed);
		bw.Write (fSpeed_T_A);
		bw.Write (fSpeed_T_B);
		bw.Write (fSpeed_T_Min);
		bw.Write (fSpeed_T_Max);
		bw.Write (fBalance);
		bw.Write (strBalanceType);
		bw.Write (strReactionType);
		bw.Write (strPhenomenon);
		bw.Write (fPhenomenon_A);
		bw.Write (fPhenomenon_B);
		bw.Write (fPhenomenon_Min);
		bw.Write (fPhenomenon_Max);
		bw.Write (fData1);
		bw.Write (fData2);
		bw.Write (fData3);
		bw.Write (strData1);
		bw.Write (strData2);
		bw.Write (strData3);
	}

	[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Load (BinaryReader br)
	{
		int i;
		type = br.ReadInt32 ();
		name = br.ReadString ();
		// The counts are read before the loops that use them, and a count above 10 runs past the
		// fixed arrays made in the constructor and throws IndexOutOfRangeException.
		reactantCount = br.ReadInt32 ();
		productCount = br.ReadInt32 ();
		isEnabled = br.ReadBoolean ();
		// Slots at or beyond the loaded counts are not cleared, so values from earlier use of this
		// instance stay in them.
		for (i = 0; i < reactantCount; i++) {
			strReactant [i] = br.ReadString ();
			iReactant [i] = br.ReadInt32 ();
			fReactantSpeed_ND_A [i] = br.ReadSingle ();
			fReactantSpeed_ND_B [i] = br.ReadSingle ();
			fReactantSpeed_ND_Min [i] = br.ReadSingle ();
			fReactantSpeed_ND_Max [i] = br.ReadSingle ();
		}
		for (i = 0; i < productCount; i++) {
			strProduct [i] = br.ReadString ();
			iProduct [i] = br.ReadInt32 ();
			fProductSpeed_ND_A [i] = br.ReadSingle ();
			fProductSpeed_ND_B [i] = br.ReadSingle ();
			fProductSpeed_ND_Min [i] = br.ReadSingle ();
			fProductSpeed_ND_Max [i] = br.ReadSingle ();
		}
		fHeat = br.ReadSingle ();
		strCondition = br.ReadString ();
		fSpeed = br.ReadSingle ();
		fSpeed_T_A = br.ReadSingle ();
		fSpeed_T_B = br.ReadSingle ();
		fSpeed_T_Min = br.ReadSingle ();
		fSpeed_T_Max = br.ReadSingle ();
		fBalance = br.ReadSingle ();
		strBalanceType = br.ReadString ();
		strReactionType = br.ReadString ();
		strPhenomenon = br.ReadString ();
		fPhenomenon_A = br.ReadSingle ();
		fPhenomenon_B = br.ReadSingle ();
		fPhenomenon_Min = br.ReadSingle ();
		fPhenomenon_Max = br.ReadSingle ();
		fData1 = br.ReadSingle ();
		fData2 = br.ReadSingle ();
		fData3 = br.ReadSingle ();
		strData1 = br.ReadString ();
		strData2 = br.ReadString ();
		strData3 = br.ReadString ();
	}

	/// <summary>
	/// Copies element by element into this instance's own arrays, so later edits to the source
	/// arrays do not show here; isEnabled is not copied and keeps this instance's value.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Copy (ChemFCS from)
	{
		int i;
		type = from.type;
		name = from.name;
		reactantCount = from.reactantCount;
		productCount = from.productCount;
		canBeShow = from.canBeShow;
		// The loops use the counts just taken from the source, so only the filled slots are copied
		// and slots past them keep their old contents.
		for (i = 0; i < reactantCount; i++) {
			strReactant [i] = from.strReactant [i];
			iReactant [i] = from.iReactant [i];
			fReactantSpeed_ND_A [i] = from.fReactantSpeed_ND_A [i];
			fReactantSpeed_ND_B [i] = from.fReactantSpeed_ND_B [i];
			fReactantSpeed_ND_Min [i] = from.fReactantSpeed_ND_Min [i];
			fReactantSpeed_ND_Max [i] = from.fReactantSpeed_ND_Max [i];
		}
		for (i = 0; i < productCount; i++) {
			strProduct [i] = from.strProduct [i];
			iProduct [i] = from.iProduct [i];
			fProductSpeed_ND_A [i] = from.fProductSpeed_ND_A [i];
			fProductSpeed_ND_B [i] = from.fProductSpeed_ND_B [i];
			fProductSpeed_ND_Min [i] = from.fProductSpeed_ND_Min [i];
			fProductSpeed_ND_Max [i] = from.fProductSpeed_ND_Max [i];
		}
		fHeat = from.fHeat;
		strCondition = from.strCondition;
		fSpeed = from.fSpeed;
		fSpeed_T_A = from.fSpeed_T_A;
		fSpeed_T_B = from.fSpeed_T_B;
		fSpeed_T_Min = from.fSpeed_T_Min;
		fSpeed_T_Max = from.fSpeed_T_Max;
		fBalance = from.fBalance;
		strBalanceType = from.strBalanceType;
		strReactionType = from.strReactionType;
		strPhenomenon = from.strPhenomenon;
		fPhenomenon_A = from.fPhenomenon_A;
		fPhenomenon_B = from.fPhenomenon_B;
		fPhenomenon_Min = from.fPhenomenon_Min;
		fPhenomenon_Max = from.fPhenomenon_Max;
		fLastMol = from.fLastMol;
		fData1 = from.fData1;
		fData2 = from.fData2;
		fData3 = from.fData3;
		strData1 = from.strData1;
		strData2 = from.strData2;
		strData3 = from.strData3;
	}
}

/*
 * Holds one record of public fields and moves it three ways: Save writes every field to a
 * BinaryWriter, Load reads them back from a BinaryReader in the same order and with matching
 * types, and Copy assigns them from another instance. Save and Load share no header or version
 * marker, so the byte layout is only the field sequence itself.
 */
using System.IO;
using UnityEngine;
public class ChemYP
{
	public int type;
	public string strFenLei;
	public int iDengJi;
	public string name;
	public string symbol;
	public float fenziliang;
	public float huahejia;
	public string wutai;
	public string subWuTai;
	public string material;
	public string prefab;
	public float keLiSize;
	public float UVSize;
	public int i_wutai;
	public string yangshi;
	public float color_R;
	public float color_G;
	public float color_B;
	public float color_A;
	public float midu;
	public float rongdian;
	public float feidian;
	public string a_rongjiedu;
	public float d_rongjiedu;
	/// <summary>
	/// The order and types here define the format, so adding or moving a field needs the same
	/// change in Load, or every later read shifts and misreads its value. Every string field must
	/// be non-null, since BinaryWriter.Write(string) throws on null.
	/// </summary>
	public void Save(BinaryWriter bw)
	{
		bw.Write(type);
		bw.Write(strFenLei);
		bw.Write(iDengJi);
		bw.Write(name);
		bw.Write(symbol);
		bw.Write(fenziliang);
		bw.Write(huahejia);
		bw.Write(wutai);
		bw.Write(subWuTai);
		bw.Write(material);
		bw.Write(prefab);
		bw.Write(keLiSize);
		bw.Write(UVSize);
		bw.Write(i_wutai);
		bw.Write(yangshi);
		bw.Write(color_R);
		bw.Write(color_G);
		bw.Write(color_B);
		bw.Write(color_A);
		bw.Write(midu);
		bw.Write(rongdian);
		bw.Write(feidian);
		bw.Write(a_rongjiedu);
		bw.Write(d_rongjiedu);
	}
	/// <summary>
	/// A stream that ends early throws EndOfStreamException, and the fields read before that point
	/// stay overwritten.
	/// </summary>
	public void Load(BinaryReader br)
	{
		type = br.ReadInt32();
		strFenLei = br.ReadString();
		iDengJi = br.ReadInt32();
		name = br.ReadString();
		symbol = br.ReadString();
		fenziliang = br.ReadSingle();
		huahejia = br.ReadSingle();
		wutai = br.ReadString();
		subWuTai = br.ReadString();
		material = br.ReadString();
		prefab = br.ReadString();
		keLiSize = br.ReadSingle();
		UVSize = br.ReadSingle();
		i_wutai = br.ReadInt32();
		yangshi = br.ReadString();
		color_R = br.ReadSingle();
		color_G = br.ReadSingle();
		color_B = br.ReadSingle();
		color_A = br.ReadSingle();
		midu = br.ReadSingle();
		rongdian = br.ReadSingle();
		feidian = br.ReadSingle();
		a_rongjiedu = br.ReadString();
		d_rongjiedu = br.ReadSingle();
	}
	/// <summary>
	/// Strings are shared by reference, which is harmless because .NET strings are immutable.
	/// </summary>
	public void Copy(ChemYP from)
	{
		type = from.type;
		strFenLei = from.strFenLei;
		iDengJi = from.iDengJi;
		name = from.name;
		symbol = from.symbol;
		fenziliang = from.fenziliang;
		huahejia = from.huahejia;
		wutai = from.wutai;
		subWuTai = from.subWuTai;
		material = from.material;
		prefab = from.prefab;
		keLiSize = from.keLiSize;
		UVSize = from.UVSize;
		i_wutai = from.i_wutai;
		yangshi = from.yangshi;
		color_R = from.color_R;
		color_G = from.color_G;
		color_B = from.color_B;
		color_A = from.color_A;
		midu = from.midu;
		rongdian = from.rongdian;
		feidian = from.feidian;
		a_rongjiedu = from.a_rongjiedu;
		d_rongjiedu = from.d_rongjiedu;
	}
}

using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class ChemKernel
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool check_rq_tiaojian(ChemContainer chemContainer, ChemFCS fcs, string sType)
	{
		// At most 10 conditions fit; an eleventh would overflow the array.
		string[] array = new string[10];
		string text = fcs.strCondition;
		int num = 0;
		// Splits the condition string on the separator; a trailing piece of one character or less
		// is not split further but still kept as the last condition.
		while (text.Length > 1 && text.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)) != -1)
		{
			array[num++] = text.Substring(0, text.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)));
			text = text.Substring(text.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)) + 1, text.Length - text.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)) - 1);
		}
		// The remainder after the last separator is always kept, so an empty condition string
		// yields one empty condition.
		array[num++] = text;
		int num2 = 0;
		while (true)
		{
			if (array[num2] == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27842))
			{
				int num3 = 0;
				for (int i = 0; i < fcs.reactantCount; i++)
				{
					if (fcs.strReactant[i].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368)) != -1)
					{
						num3++;
					}
					else if (fcs.strReactant[i].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774)) != -1)
					{
						num3++;
					}
				}
				// Fails when the container holds fewer substances than the reactants matched by
				// either of the two markers.
				if (chemContainer.yp.Count < num3)
				{
					return false;
				}
			}
			else
			{
				if (array[num2].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65392)))
				{
					if (!(sType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64914)))
					{
						if (sType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64938))
						{
							// Only for this sType: the text after the marker names a product that
							// must already be present with more than 0.0001 mol.
							int num4 = array[num2].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(29444));
							if (num4 != -1)
							{
								string text2 = array[num2].Substring(num4 + 1, array[num2].Length - num4 - 1);
								int num5 = 0;
								while (true)
								{
									if (num5 >= chemContainer.yp.Count)
									{
										// Reached only when no entry in the container matches the
										// named product with enough amount.
										return false;
									}
									if (text2 == chemContainer.yp[num5].symbol && chemContainer.yp_mol[num5] > 0.0001f)
									{
										break;
									}
									num5++;
								}
							}
						}
					}
					else
					{
						// The first three characters are the condition prefix; the rest selects
						// the heating level.
						string text3 = array[num2].Substring(3, array[num2].Length - 3);
						if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27866))
						{
							if (chemContainer.wendu < 90.0)
							{
								return false;
							}
						}
						else if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27922))
						{
							if (chemContainer.wendu < 600.0)
							{
								return false;
							}
						}
						else if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27938))
						{
							if (chemContainer.wendu < 800.0)
							{
								return false;
							}
						}
						else if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27954))
						{
							// Sealed heating requires both a sealed container and heating type 3.
							if (!chemContainer.isMiFeng || chemContainer.iHeatingType != LabChem.HEATING_TYPE_HOT)
							{
								return false;
							}
						}
						else if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27970))
						{
							// Boiling point at standard pressure, replaced by the value at the
							// container's own pressure when sealed; the reaction may start 10
							// degrees below it, e.g. 90 when the boiling point is 100.
							float num6 = H2O_Pa_T.GetT(Lab3D.standardAP);
							if (chemContainer.isMiFeng)
							{
								num6 = H2O_Pa_T.GetT(chemContainer.fPa);
							}
							if (chemContainer.wendu < num6 - 10f)
							{
								return false;
							}
						}
					}
				}
				else if (array[num2].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65440)))
				{
					string text3 = array[num2].Substring(3, array[num2].Length - 3);
					float num7 = 0f;
					try
					{
						// An unparsable limit is logged and left at 0, so this check then fails
						// for any temperature above 0.
						num7 = float.Parse(text3);
					}
					catch (FormatException)
					{
						Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65402));
					}
					if (chemContainer.wendu > num7)
					{
						return false;
					}
				}
				else if (array[num2].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65450)))
				{
					string text3 = array[num2].Substring(2, array[num2].Length - 2);
					float num8 = 0f;
					try
					{
						num8 = float.Parse(text3);
					}
					catch (FormatException)
					{
						Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65496));
					}
					// Lower bound; with an unparsable value it stays 0 and passes at any
					// non-negative temperature.
					if (chemContainer.wendu < num8)
					{
						return false;
					}
				}
				else if (array[num2].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65484)))
				{
					string text3 = array[num2].Substring(3, array[num2].Length - 3);
					// These two names map to thresholds the other way round from the heating
					// branch above: here the first gives 90 and the second 600.
					if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27922))
					{
						if (chemContainer.wendu < 90.0)
						{
							return false;
						}
					}
					else if (text3 == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27866))
					{
						if (chemContainer.wendu < 600.0)
						{
							return false;
						}
					}
					else
					{
						float num9 = 0f;
						try
						{
							num9 = float.Parse(text3);
						}
						catch (FormatException)
						{
							Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65402));
						}
						if (chemContainer.wendu > num9)
						{
							return false;
						}
					}
				}
				else if (array[num2].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65460)))
				{
					string text3 = array[num2].Substring(3, array[num2].Length - 3);
					float[] array2 = new float[10];
					// Fills array2 with per-reactant concentrations; reactants with one marker
					// need at least the limit, those with the other must exceed it.
					fcs_nd(chemContainer, fcs, array2, new float[10], 10);
					for (int j = 0; j < fcs.reactantCount; j++)
					{
						if (fcs.strReactant[j].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368)) != -1)
						{
							float num10 = 0f;
							try
							{
								num10 = float.Parse(text3);
							}
							catch (FormatException)
							{
								Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65496));
							}
							if (array2[j] < num10)
							{
								return false;
							}
						}
						else if (fcs.strReactant[j].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774)) != -1)
						{
							float num11 = 0f;
							try
							{
								num11 = float.Parse(text3);
							}
							catch (FormatException)
							{
								Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65402));
							}
							if (array2[j] <= num11)
							{
								return false;
							}
						}
					}
				}
				else if (array[num2].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65472)))
				{
					string text3 = array[num2].Substring(3, array[num2].Length - 3);
					float num12 = 0f;
					try
					{
						num12 = float.Parse(text3);
					}
					catch (FormatException)
					{
						Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65496));
					}
					float[] array3 = new float[10];
					float[] array4 = new float[10];
					// Same concentration check with 50 passed instead of 10; reactants with the
					// second marker must here stay at or below the limit.
					fcs_nd(chemContainer, fcs, array3, array4, 50);
					for (int k = 0; k < fcs.reactantCount; k++)
					{
						if (fcs.strReactant[k].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368)) != -1)
						{
							if (array3[k] < num12)
							{
								return false;
							}
						}
						else if (fcs.strReactant[k].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774)) != -1 && array3[k] > num12)
						{
							return false;
						}
					}
				}
			}
			// Every condition must pass; the first failure returns false.
			if (++num2 >= num)
			{
				break;
			}
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static int comp_fcs(ChemFCS fcs1, ChemFCS fcs2, int key)
	{
		// Reactions count as the same only by name; key is not used.
		if (fcs1.name == fcs2.name)
		{
			return 1;
		}
		return 0;
	}
}

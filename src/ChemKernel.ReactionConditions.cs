/*
 * Decides whether a reaction formula's conditions hold for a container. check_rq_tiaojian splits
 * fcs.strCondition on a separator string and tests each piece in order. The tests use the
 * container's temperature (wendu), the yp and yp_mol entries, isMiFeng, the heating type, the
 * pressure and the reactant concentrations from fcs_nd. It returns false at the first piece that
 * fails. comp_fcs matches two formulas by name alone.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class ChemKernel
{
	/// <summary>
	/// Returns true only when every piece passes. A piece that matches none of the known forms
	/// passes without effect, and so does a prefixed piece whose sType equals neither expected
	/// value. A threshold that fails float.Parse logs an error and leaves the limit at 0, so the
	/// comparison still runs against 0.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool check_rq_tiaojian(ChemContainer chemContainer, ChemFCS fcs, string sType)
	{
		string[] conditions = new string[10];
		string rest = fcs.strCondition;
		int conditionCount = 0;
		// Each pass stores the text before the first separator and keeps the remainder, skipping
		// one character past the separator index. For example, "a<sep>b" gives the pieces "a" and
		// "b". Because of the Length > 1 test, a one-character remainder is kept whole.
		while (rest.Length > 1 && rest.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)) != -1)
		{
			conditions[conditionCount++] = rest.Substring(0, rest.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)));
			rest = rest.Substring(rest.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)) + 1, rest.Length - rest.IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(150)) - 1);
		}
		// The last remainder is always stored, so conditionCount is at least 1 and an empty
		// strCondition yields one empty piece.
		conditions[conditionCount++] = rest;
		int conditionIndex = 0;
		while (true)
		{
			if (conditions[conditionIndex] == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27842))
			{
				// Counts the reactants that carry either marker string; the container needs at
				// least that many yp entries. For example, 3 marked reactants with 2 entries
				// fails.
				int markedReactantCount = 0;
				for (int i = 0; i < fcs.reactantCount; i++)
				{
					if (fcs.strReactant[i].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368)) != -1)
					{
						markedReactantCount++;
					}
					else if (fcs.strReactant[i].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774)) != -1)
					{
						markedReactantCount++;
					}
				}
				if (chemContainer.yp.Count < markedReactantCount)
				{
					return false;
				}
			}
			else
			{
				if (conditions[conditionIndex].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65392)))
				{
					if (!(sType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64914)))
					{
						if (sType == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(64938))
						{
							// Only the text after the separator is used as the symbol, and with no
							// separator the piece passes. A match needs an equal symbol and a
							// yp_mol value above 0.0001 at the same index.
							int separatorIndex = conditions[conditionIndex].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(29444));
							if (separatorIndex != -1)
							{
								string productSymbol = conditions[conditionIndex].Substring(separatorIndex + 1, conditions[conditionIndex].Length - separatorIndex - 1);
								int ypIndex = 0;
								while (true)
								{
									if (ypIndex >= chemContainer.yp.Count)
									{
										return false;
									}
									if (productSymbol == chemContainer.yp[ypIndex].symbol && chemContainer.yp_mol[ypIndex] > 0.0001f)
									{
										break;
									}
									ypIndex++;
								}
							}
						}
					}
					else
					{
						// Drops the first three characters (the prefix length this branch assumes)
						// and compares the rest to fixed level strings, whose minimum temperatures
						// are 90, 600 and 800.
						string conditionValue = conditions[conditionIndex].Substring(3, conditions[conditionIndex].Length - 3);
						if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27866))
						{
							if (chemContainer.wendu < 90.0)
							{
								return false;
							}
						}
						else if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27922))
						{
							if (chemContainer.wendu < 600.0)
							{
								return false;
							}
						}
						else if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27938))
						{
							if (chemContainer.wendu < 800.0)
							{
								return false;
							}
						}
						else if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27954))
						{
							// Needs both isMiFeng set and iHeatingType equal to
							// LabChem.HEATING_TYPE_HOT.
							if (!chemContainer.isMiFeng || chemContainer.iHeatingType != LabChem.HEATING_TYPE_HOT)
							{
								return false;
							}
						}
						else if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27970))
						{
							// The threshold is 10 below the temperature that H2O_Pa_T.GetT gives
							// for Lab3D.standardAP, or for chemContainer.fPa when isMiFeng is set.
							// If GetT returned 100, a wendu of 89 would fail and 90 would pass.
							float boilingPoint = H2O_Pa_T.GetT(Lab3D.standardAP);
							if (chemContainer.isMiFeng)
							{
								boilingPoint = H2O_Pa_T.GetT(chemContainer.fPa);
							}
							if (chemContainer.wendu < boilingPoint - 10f)
							{
								return false;
							}
						}
					}
				}
				else if (conditions[conditionIndex].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65440)))
				{
					// Upper bound: a wendu above the parsed value fails, and an equal value
					// passes.
					string conditionValue = conditions[conditionIndex].Substring(3, conditions[conditionIndex].Length - 3);
					float maxWendu = 0f;
					try
					{
						maxWendu = float.Parse(conditionValue);
					}
					catch (FormatException)
					{
						Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65402));
					}
					if (chemContainer.wendu > maxWendu)
					{
						return false;
					}
				}
				else if (conditions[conditionIndex].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65450)))
				{
					// Lower bound with a two-character prefix: a wendu below the parsed value
					// fails.
					string conditionValue = conditions[conditionIndex].Substring(2, conditions[conditionIndex].Length - 2);
					float minWendu = 0f;
					try
					{
						minWendu = float.Parse(conditionValue);
					}
					catch (FormatException)
					{
						Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65496));
					}
					if (chemContainer.wendu < minWendu)
					{
						return false;
					}
				}
				else if (conditions[conditionIndex].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65484)))
				{
					// Two level strings are read as minimum temperatures, and any other text as a
					// numeric maximum.
					string conditionValue = conditions[conditionIndex].Substring(3, conditions[conditionIndex].Length - 3);
					// The two heating levels give the same thresholds as in the heating branch above.
					if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27866))
					{
						if (chemContainer.wendu < 90.0)
						{
							return false;
						}
					}
					else if (conditionValue == vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27922))
					{
						if (chemContainer.wendu < 600.0)
						{
							return false;
						}
					}
					else
					{
						float maxWendu = 0f;
						try
						{
							maxWendu = float.Parse(conditionValue);
						}
						catch (FormatException)
						{
							Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65402));
						}
						if (chemContainer.wendu > maxWendu)
						{
							return false;
						}
					}
				}
				else if (conditions[conditionIndex].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65460)))
				{
					string conditionValue = conditions[conditionIndex].Substring(3, conditions[conditionIndex].Length - 3);
					float[] reactantNd = new float[10];
					// Fills reactantNd with per-reactant concentrations; reactants with one marker
					// need at least the limit, those with the other must exceed it.
					fcs_nd(chemContainer, fcs, reactantNd, new float[10], 10);
					for (int j = 0; j < fcs.reactantCount; j++)
					{
						if (fcs.strReactant[j].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368)) != -1)
						{
							float limit = 0f;
							try
							{
								limit = float.Parse(conditionValue);
							}
							catch (FormatException)
							{
								Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65496));
							}
							if (reactantNd[j] < limit)
							{
								return false;
							}
						}
						else if (fcs.strReactant[j].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774)) != -1)
						{
							// With a limit of 0.5, a concentration of exactly 0.5 passes for the
							// first marker but fails here.
							float limit = 0f;
							try
							{
								limit = float.Parse(conditionValue);
							}
							catch (FormatException)
							{
								Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65402));
							}
							if (reactantNd[j] <= limit)
							{
								return false;
							}
						}
					}
				}
				else if (conditions[conditionIndex].StartsWith(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65472)))
				{
					// Parses the limit once, before the loop. Reactants with the first marker need
					// at least the limit, and those with the second at most the limit, which
					// reverses the strict check of the branch above. Reactants with neither marker
					// are not checked.
					string conditionValue = conditions[conditionIndex].Substring(3, conditions[conditionIndex].Length - 3);
					float limit = 0f;
					try
					{
						limit = float.Parse(conditionValue);
					}
					catch (FormatException)
					{
						Debug.LogError(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65496));
					}
					float[] reactantNd = new float[10];
					float[] productNd = new float[10];
					fcs_nd(chemContainer, fcs, reactantNd, productNd, 50);
					for (int k = 0; k < fcs.reactantCount; k++)
					{
						if (fcs.strReactant[k].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(65368)) != -1)
						{
							if (reactantNd[k] < limit)
							{
								return false;
							}
						}
						else if (fcs.strReactant[k].IndexOf(vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(27774)) != -1 && reactantNd[k] > limit)
						{
							return false;
						}
					}
				}
			}
			// Advances after each passing piece and stops once all conditionCount pieces have been
			// checked.
			if (++conditionIndex >= conditionCount)
			{
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns 1 when the two formulas have equal names and 0 otherwise.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static int comp_fcs(ChemFCS fcs1, ChemFCS fcs2, int key)
	{
		if (fcs1.name == fcs2.name)
		{
			return 1;
		}
		return 0;
	}
}

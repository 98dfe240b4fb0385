/*
 * Computes the colour of a container's liquid from its contents and stores it in liquidColor and
 * the container's YeTi_Color. Entries whose i_wutai is WUTAI_YETI are blended into a base colour
 * by volume share. Entries of WUTAI_RONGJIE or WUTAI_LIZI are blended into a solute colour by
 * concentration, and the two colours are mixed in proportion to their darkness. A pH read from two
 * marked entries then lets certain entries pull the colour toward fixed targets. Finally an alpha
 * is derived from lightness and a grey precipitate share is mixed in.
 */
using UnityEngine;

public partial class LabRongQi : MonoBehaviour
{
	/// <summary>
	/// Reads yp, yp_tiji, yp_mol and chendian_mol as parallel lists indexed together, and uses
	/// RGB2HSL only for the lightness output at each step.
	/// </summary>
	public void MixYeTi(ChemContainer chemContainer)
	{
		float yetiVolume = 0f;
		float waterVolume = 0f;
		int count = 0;
		// These fixed arrays are filled by the yeti pass, then refilled from index 0 by the solute
		// pass once count is reset.
		float[] reds = new float[300];
		float[] greens = new float[300];
		float[] blues = new float[300];
		float[] lightness = new float[300];
		// The yp_shui colour is the endpoint that weak components are diluted toward.
		float waterR = ChemCommon.yp_shui.color_R;
		float waterG = ChemCommon.yp_shui.color_G;
		float waterB = ChemCommon.yp_shui.color_B;
		float[] weights = new float[300];
		float weightSum = 0f;
		float darknessSum = 0f;
		float hue;
		float saturation;
		for (int i = 0; i < chemContainer.yp.Count; i++)
		{
			if (chemContainer.yp[i].i_wutai == ChemCommon.WUTAI_YETI)
			{
				yetiVolume += chemContainer.yp_tiji[i];
			}
			if (ReferenceEquals(chemContainer.yp[i], ChemCommon.yp_shui))
			{
				// Keeps the volume of the yp_shui entry, which later serves as the denominator for
				// the pH concentrations.
				waterVolume = chemContainer.yp_tiji[i];
			}
		}
		if (yetiVolume < 1e-10f)
		{
			// With no yeti volume the liquid becomes fully transparent white, and all_yeti_tiji
			// and YeTi_Color are left unchanged.
			liquidColor = new Color(1f, 1f, 1f, 0f);
			return;
		}
		for (int j = 0; j < chemContainer.yp.Count; j++)
		{
			if (chemContainer.yp[j].i_wutai == ChemCommon.WUTAI_YETI)
			{
				float share = chemContainer.yp_tiji[j] / yetiVolume;
				weights[count] = share;
				weightSum += share;
				// A component making up more than 99% of the liquid keeps its own colour without
				// dilution.
				if (share > 0.99f)
				{
					reds[count] = chemContainer.yp[j].color_R;
					greens[count] = chemContainer.yp[j].color_G;
					blues[count] = chemContainer.yp[j].color_B;
				}
				else
				{
					// The blend follows a log2 curve of share: share 0.5 gives log2(51)/6.659 ≈
					// 0.852, share 0.01 gives 1/6.659 ≈ 0.150, and share 1 gives log2(101)/6.659 ≈
					// 1.
					float blend = Mathf.Log10(share * 100f + 1f) / Mathf.Log10(2f) / 6.659f;
					reds[count] = chemContainer.yp[j].color_R * blend + waterR * (1f - blend);
					greens[count] = chemContainer.yp[j].color_G * blend + waterG * (1f - blend);
					blues[count] = chemContainer.yp[j].color_B * blend + waterB * (1f - blend);
				}
				RGB2HSL(new Color(reds[count], greens[count], blues[count]), out hue, out saturation, out lightness[count]);
				// Darker components, with lower lightness, add more to darknessSum and so gain
				// more influence in the next loop.
				darknessSum += 1f - lightness[count];
				count++;
			}
		}
		float sumR = 0f;
		float sumG = 0f;
		float sumB = 0f;
		for (int k = 0; k < count; k++)
		{
			// Weights each colour by share and darkness under a square root. With shares 0.5/0.5
			// and lightness 0.5/0.9, darknessSum is 0.6 and the factors are about 0.645 and 0.289.
			// These factors need not sum to 1.
			float factor = Mathf.Sqrt(weights[k] / weightSum * (1f - lightness[k]) / darknessSum);
			sumR += reds[k] * factor;
			sumG += greens[k] * factor;
			sumB += blues[k] * factor;
		}
		float baseR = sumR;
		float baseG = sumG;
		float baseB = sumB;
		// Resets the counters so the solute pass can reuse the same arrays.
		count = 0;
		weightSum = 0f;
		bool diluteMode = false;
		for (int l = 0; l < chemContainer.yp.Count; l++)
		{
			// Any SYMBOL_73514 above 0.0001 mol switches the solute pass to the restricted branch
			// below.
			if (chemContainer.yp[l].symbol == "SYMBOL_73514" && chemContainer.yp_mol[l] > 0.0001f)
			{
				diluteMode = true;
				break;
			}
		}
		bool fixedTint = false;
		for (int m = 0; m < chemContainer.yp.Count; m++)
		{
			if (chemContainer.yp[m].symbol == "SYMBOL_65210")
			{
				fixedTint = true;
				break;
			}
		}
		if (!diluteMode)
		{
			for (int n = 0; n < chemContainer.yp.Count; n++)
			{
				if ((chemContainer.yp[n].i_wutai == ChemCommon.WUTAI_RONGJIE || chemContainer.yp[n].i_wutai == ChemCommon.WUTAI_LIZI) && chemContainer.yp_mol[n] > 1e-10f)
				{
					// Near-black solute colours are skipped entirely, so they add nothing to
					// weights or weightSum.
					if (chemContainer.yp[n].color_R < 0.001f && chemContainer.yp[n].color_G < 0.001f && chemContainer.yp[n].color_B < 0.001f)
					{
						continue;
					}
					// For example, 0.0005 mol in yetiVolume 1 gives conc 0.5, which is below 1, so
					// blend = log2(51)/6.659 ≈ 0.852.
					float conc = chemContainer.yp_mol[n] / yetiVolume * 1000f;
					weights[count] = conc;
					weightSum += conc;
					if (conc >= 1f)
					{
						reds[count] = chemContainer.yp[n].color_R;
						greens[count] = chemContainer.yp[n].color_G;
						blues[count] = chemContainer.yp[n].color_B;
					}
					else
					{
						float blend = Mathf.Log10(conc * 100f + 1f) / Mathf.Log10(2f) / 6.659f;
						reds[count] = chemContainer.yp[n].color_R * blend + waterR * (1f - blend);
						greens[count] = chemContainer.yp[n].color_G * blend + waterG * (1f - blend);
						blues[count] = chemContainer.yp[n].color_B * blend + waterB * (1f - blend);
					}
					// These two symbols are re-evaluated with a 100-times larger concentration,
					// which overwrites the weight and colour at the same index.
					if (chemContainer.yp[n].symbol == "SYMBOL_73530")
					{
						conc = chemContainer.yp_mol[n] / yetiVolume * 1000f * 100f;
						weights[count] = conc;
						weightSum += conc;
						if (conc >= 1f)
						{
							reds[count] = chemContainer.yp[n].color_R;
							greens[count] = chemContainer.yp[n].color_G;
							blues[count] = chemContainer.yp[n].color_B;
						}
						else
						{
							float blend = Mathf.Log10(conc * 100f + 1f) / Mathf.Log10(2f) / 6.659f;
							reds[count] = chemContainer.yp[n].color_R * blend + waterR * (1f - blend);
							greens[count] = chemContainer.yp[n].color_G * blend + waterG * (1f - blend);
							blues[count] = chemContainer.yp[n].color_B * blend + waterB * (1f - blend);
						}
					}
					else if (chemContainer.yp[n].symbol == "SYMBOL_73558")
					{
						conc = chemContainer.yp_mol[n] / yetiVolume * 1000f * 100f;
						weights[count] = conc;
						weightSum += conc;
						// SYMBOL_73558 reaches full colour at 0.1 on the scaled value rather than
						// 1.
						if (conc >= 0.1f)
						{
							reds[count] = chemContainer.yp[n].color_R;
							greens[count] = chemContainer.yp[n].color_G;
							blues[count] = chemContainer.yp[n].color_B;
						}
						else
						{
							float blend = Mathf.Log10(conc * 100f + 1f) / Mathf.Log10(2f) / 6.659f;
							reds[count] = chemContainer.yp[n].color_R * blend + waterR * (1f - blend);
							greens[count] = chemContainer.yp[n].color_G * blend + waterG * (1f - blend);
							blues[count] = chemContainer.yp[n].color_B * blend + waterB * (1f - blend);
						}
					}
					count++;
				}
			}
		}
		else
		{
			for (int n = 0; n < chemContainer.yp.Count; n++)
			{
				// In this branch only SYMBOL_73514 and SYMBOL_73592 contribute to the solute
				// colour.
				if ((chemContainer.yp[n].i_wutai == ChemCommon.WUTAI_RONGJIE || chemContainer.yp[n].i_wutai == ChemCommon.WUTAI_LIZI) && chemContainer.yp_mol[n] > 1e-10f && (chemContainer.yp[n].symbol == "SYMBOL_73514" || chemContainer.yp[n].symbol == "SYMBOL_73592"))
				{
					if (chemContainer.yp[n].color_R < 0.001f && chemContainer.yp[n].color_G < 0.001f && chemContainer.yp[n].color_B < 0.001f)
					{
						continue;
					}
					float conc = chemContainer.yp_mol[n] / yetiVolume * 1000f;
					weights[count] = conc;
					weightSum += conc;
					if (conc > 0.01f)
					{
						if (fixedTint)
						{
							// When SYMBOL_65210 is present at all, the full-strength colour is
							// replaced by this fixed tint.
							reds[count] = 0.8235294f;
							greens[count] = 0.3137255f;
							blues[count] = 0f;
						}
						else
						{
							reds[count] = chemContainer.yp[n].color_R;
							greens[count] = chemContainer.yp[n].color_G;
							blues[count] = chemContainer.yp[n].color_B;
						}
					}
					else
					{
						// Below 0.01 the colour moves linearly from water to the component colour.
						// For example, conc 0.005 lands halfway between them.
						reds[count] = waterR - (waterR - chemContainer.yp[n].color_R) * conc * 100f;
						greens[count] = waterG - (waterG - chemContainer.yp[n].color_G) * conc * 100f;
						blues[count] = waterB - (waterB - chemContainer.yp[n].color_B) * conc * 100f;
					}
					count++;
				}
			}
		}
		sumR = 0f;
		sumG = 0f;
		sumB = 0f;
		for (int k = 0; k < count; k++)
		{
			// The solute colour is a plain average weighted by concentration, unlike the
			// square-root weighting used for the base.
			sumR += reds[k] * weights[k] / weightSum;
			sumG += greens[k] * weights[k] / weightSum;
			sumB += blues[k] * weights[k] / weightSum;
		}
		float soluteR = sumR;
		float soluteG = sumG;
		float soluteB = sumB;
		// With no qualifying solute, the base colour stands in for it, so the mix below returns
		// the base colour unchanged.
		if (count == 0)
		{
			soluteR = baseR;
			soluteG = baseG;
			soluteB = baseB;
		}
		float baseLight;
		float soluteLight;
		RGB2HSL(new Color(baseR, baseG, baseB), out hue, out saturation, out baseLight);
		RGB2HSL(new Color(soluteR, soluteG, soluteB), out hue, out saturation, out soluteLight);
		// Each side's share of the mix is its darkness. Base lightness 0.8 and solute lightness
		// 0.4 give darkness 0.2 and 0.6, so the shares are 0.25 and 0.75.
		baseLight = 1f - baseLight;
		soluteLight = 1f - soluteLight;
		float totalLight = baseLight + soluteLight;
		float baseShare = baseLight / totalLight;
		float soluteShare = soluteLight / totalLight;
		float red = baseR * baseShare + soluteR * soluteShare;
		float green = baseG * baseShare + soluteG * soluteShare;
		float blue = baseB * baseShare + soluteB * soluteShare;
		// pH stays 7 when neither marked entry has a concentration above 1e-27.
		float ph = 7f;
		float hConc = 0f;
		float ohConc = 0f;
		for (int p = 0; p < chemContainer.yp.Count; p++)
		{
			if (chemContainer.yp[p].symbol == "SYMBOL_64624")
			{
				hConc = chemContainer.yp_mol[p] / waterVolume * 1000f;
			}
			else if (chemContainer.yp[p].symbol == "SYMBOL_64640")
			{
				ohConc = chemContainer.yp_mol[p] / waterVolume * 1000f;
			}
		}
		if (hConc > ohConc && hConc > 1e-27f)
		{
			// An H-side concentration of 0.01 gives pH 2.
			ph = -Mathf.Log10(hConc);
		}
		else if (ohConc > 1e-27)
		{
			// An OH-side concentration of 0.01 gives pH 14 − 2 = 12. A result below 0 occurs only
			// under 1e-14, and is replaced by 8.
			ph = 14f + Mathf.Log10(ohConc);
			if (ph < 0f)
			{
				ph = 8f;
			}
		}
		for (int q = 0; q < chemContainer.yp.Count; q++)
		{
			// Recomputed on each pass, so after one indicator has shifted the colour, later
			// matches average toward their target instead of setting it.
			bool likeWater = Mathf.Abs(red - ChemCommon.water_color_r) < 0.001f && Mathf.Abs(green - ChemCommon.water_color_g) < 0.001f && Mathf.Abs(blue - ChemCommon.water_color_b) < 0.001f;
			if (chemContainer.yp[q].symbol == "SYMBOL_73612" && chemContainer.yp_mol[q] > 1e-10f)
			{
				// The bands are pH below 3.2, from 3.2 up to 4.5, and 4.5 and above. A water-like
				// colour takes the preset, and any other colour is averaged with the target.
				if (ph < 3.2f)
				{
					if (likeWater)
					{
						red = 1f;
						green = 0.5f;
						blue = 0.5f;
					}
					else
					{
						red = (red + 0.863f) / 2f;
						green = (green + 0.196f) / 2f;
						blue = (blue + 0.196f) / 2f;
					}
				}
				else if (ph >= 3.2 && ph < 4.5)
				{
					if (likeWater)
					{
						red = 1f;
						green = 0.7255f;
						blue = 0.5f;
					}
					else
					{
						red = (red + 1f) / 2f;
						green = (green + 0.451f) / 2f;
						blue = (blue + 0f) / 2f;
					}
				}
				else if (ph >= 4.5)
				{
					if (likeWater)
					{
						red = 1f;
						green = 0.9f;
						blue = 0.5f;
					}
					else
					{
						red = (red + 1f) / 2f;
						green = (green + 0.8f) / 2f;
						blue = (blue + 0f) / 2f;
					}
				}
			}
			else if (chemContainer.yp[q].symbol == "SYMBOL_73630" && chemContainer.yp_mol[q] > 1e-10)
			{
				if (ph < 5d)
				{
					if (likeWater)
					{
						red = 1f;
						green = 0.5f;
						blue = 0.5f;
					}
					else
					{
						red = (red + 0.863f) / 2f;
						green = (green + 0.196f) / 2f;
						blue = (blue + 0.196f) / 2f;
					}
				}
				else if (ph >= 5d && ph < 8d)
				{
					if (likeWater)
					{
						red = 0.765f;
						green = 0.5f;
						blue = 0.765f;
					}
					else
					{
						red = (red + 0.5294f) / 2f;
						green = (green + 0f) / 2f;
						blue = (blue + 0.5294f) / 2f;
					}
				}
				else if (ph >= 8d)
				{
					if (likeWater)
					{
						red = 0.637f;
						green = 0.657f;
						blue = 0.853f;
					}
					else
					{
						red = (red + 0.2745f) / 2f;
						green = (green + 0.3137f) / 2f;
						blue = (blue + 0.7059f) / 2f;
					}
				}
			}
			else if (chemContainer.yp[q].symbol == "SYMBOL_73646" && chemContainer.yp_mol[q] > 1e-10)
			{
				// Below pH 8 this entry leaves the colour as it is.
				if (ph < 8d)
				{
				}
				else if (ph >= 8d && ph < 10d)
				{
					if (likeWater)
					{
						red = 0.941f;
						green = 0.716f;
						blue = 0.941f;
					}
					else
					{
						red = (red + 0.882f) / 2f;
						green = (green + 0.431f) / 2f;
						blue = (blue + 0.882f) / 2f;
					}
				}
				else if (ph >= 10d)
				{
					if (likeWater)
					{
						red = 0.735f;
						green = 0f;
						blue = 0.564f;
					}
					else
					{
						red = (red + 0.882f) / 2f;
						green = (green + 0f) / 2f;
						blue = (blue + 0.235f) / 2f;
					}
				}
			}
			else if (chemContainer.yp[q].symbol == "SYMBOL_73662")
			{
				if (ph > 8f)
				{
					// Sets liquidColor by pH band and returns at once, so the 0.8 scaling, alpha,
					// precipitate, all_yeti_tiji and YeTi_Color are all skipped.
					liquidColor = new Color(0f, 0.46f, 0.61f, 0.45f);
				}
				else if (ph < 5f)
				{
					liquidColor = new Color(0.96f, 0.027f, 0.27f, 0.2f);
				}
				else
				{
					liquidColor = new Color(0.255f, 0.61f, 0.72f, 0.2f);
				}
				return;
			}
			else if (chemContainer.yp[q].symbol == "SYMBOL_73680" && Lab3D.currentSceneName == "SCENE_71502")
			{
				// These values pass through the 0.8 scaling below, giving red ≈ 0.8235, green ≈
				// 0.392 and blue ≈ 0.137.
				red = 1.0294118f;
				green = 0.49019608f;
				blue = 0.17156863f;
			}
		}
		chemContainer.all_yeti_tiji = yetiVolume;
		// Darkens every result by 20% before alpha is taken from its lightness.
		red *= 0.8f;
		green *= 0.8f;
		blue *= 0.8f;
		float finalLight;
		RGB2HSL(new Color(red, green, blue), out hue, out saturation, out finalLight);
		// Lightness 0.5 gives alpha 1 − (0.4 + 0.2) = 0.4. Pure white would give 0, which the
		// floor raises to 0.1.
		float alpha = 1f - (finalLight * 0.8f + 0.2f);
		if (alpha < 0.1f)
		{
			alpha = 0.1f;
		}
		float precipitate = 0f;
		Color precipitateColor = new Color(0.5f, 0.5f, 0.5f, 0.75f);
		for (int r = 0; r < chemContainer.yp.Count; r++)
		{
			if (chemContainer.yp[r].symbol == "SYMBOL_73706" && chemContainer.chendian_mol[r] > 1e-10f)
			{
				// Only SYMBOL_73706 counts as precipitate, and its chendian_mol is scaled by 10000
				// over liquidV.
				precipitate += chemContainer.chendian_mol[r] * 10000f / liquidV;
			}
		}
		// Capped at 0.5, so the grey precipitate colour never covers more than half of the result.
		if (precipitate > 0.5f)
		{
			precipitate = 0.5f;
		}
		// Linear mix of the liquid colour and alpha with the grey precipitate colour, using the
		// precipitate share as the weight.
		chemContainer.YeTi_Color = new Color(red * (1f - precipitate) + precipitateColor.r * precipitate, green * (1f - precipitate) + precipitateColor.g * precipitate, blue * (1f - precipitate) + precipitateColor.b * precipitate, alpha * (1f - precipitate) + precipitateColor.a * precipitate);
		liquidColor = chemContainer.YeTi_Color;
	}
}

/*
 * Builds reagent symbols when the type initializes: each solid joins its formula, lookup 25760,
 * "s" and lookup 29126, and ammonia water uses "aq" in place of "s". The static using lets the
 * fields call KX0HrYNeb without qualification, and because each value comes from those calls the
 * fields are readonly rather than const.
 */
using static vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il;

// Symbols of the reagents that the settings panels add (ChemContainer.AddYP_By_g), written as the
// substance table writes them: formula, then the state in brackets.
public static class LabChemLib
{
    public static readonly string yaoPin_Cu_NO16 = "Cu" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_Zn_Bulk = "Zn" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_Fe_LiShanZi = "Fe" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_SiO2_BoLiBaiShaJing = "SiO2" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_CaCO3_DaLiShi = "CaCO3" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_NaCl = "NaCl" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_NaHCO3 = "NaHCO3" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_NaOH = "NaOH" + KX0HrYNeb(25760) + "s" + KX0HrYNeb(29126);
    public static readonly string yaoPin_NH3_H2O_NongAn25 = "NH3·H2O" + KX0HrYNeb(25760) + "aq" + KX0HrYNeb(29126);
    /// <summary>
    /// Both water names read key 31698, so they hold the same string.
    /// </summary>
    public static readonly string yaoPin_H2O = KX0HrYNeb(31698);
    public static readonly string yaoPin_IceWater = KX0HrYNeb(31698);
}

// Grade levels of a reagent (ChemYP.iDengJi).
public enum eDengjiFourLevel
{
    ChongZhuanYong = 4
}

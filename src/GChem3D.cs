// Names of the apparatus (by prefab name prefix) and of the mesh children of a vessel.
public static class GChem3D
{
    public const string YINGDANGYAOPIN01_04 = "YINGDANGYAOPIN01_04", YINGDANGYAOPIN02_11 = "YINGDANGYAOPIN02_11", YINGDANGYAOPIN03_02 = "YINGDANGYAOPIN03_02",
        YINGDANGYAOPIN03_04 = "YINGDANGYAOPIN03_04", YINGDANGYAOPIN03_14 = "YINGDANGYAOPIN03_14", YINGDANGYAOPIN04_09 = "YINGDANGYAOPIN04_09", YINGDANGYAOPIN16_13 = "YINGDANGYAOPIN16_13";
    public const string meshBody = "Body", mesh_LIQUID = "LiquidMesh", mesh_GAS = "GasMesh", mesh_SOLID = "SolidMesh", mesh_FENMO = "SolidMeshFenMo", mesh_KELIJIEJIE = "SolidMeshKeLi";
}

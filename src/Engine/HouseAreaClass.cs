namespace FenvoVan
{
    /// <summary>
    /// CRRegion.hallClass: the index of the area's name in FindUIObject.areaList.
    /// </summary>
    public enum HouseAreaClass
    {
        HALL = 1,
    }
}

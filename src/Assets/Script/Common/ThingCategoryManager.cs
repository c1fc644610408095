using System.Collections.Generic;

/// <summary>
/// The thing categories and the original (raw) thing categories, looked up by id.
/// </summary>
public static class ThingCategoryManager
{
  private static List<ThingCategoryItem> m_CategoryList = new List<ThingCategoryItem>();
  private static List<ThingCategoryItem> m_RawCategoryList = new List<ThingCategoryItem>();

  public static ThingCategoryItem GetCategoryItem( int id )
  {
    return m_CategoryList.Find( item => item.id == id );
  }

  public static ThingCategoryItem GetRawCategoryItem( int id )
  {
    return m_RawCategoryList.Find( item => item.id == id );
  }
}

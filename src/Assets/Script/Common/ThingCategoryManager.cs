using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The category trees of the things and the raw things, from the web API:
/// { "data": [ { "id": 1, "name": "Stage", "children": [ { "id": 11, "name": "Backdrop" } ] } ] }.
/// The lists hold the top categories; the look-ups find a category at any depth.
/// </summary>
public static class ThingCategoryManager
{
  [System.Serializable]
  private class CategoryData
  {
    public int id;
    public string name = string.Empty;
    public List<CategoryData> children = new List<CategoryData>();
  }

  private static List<ThingCategoryItem> m_CategoryList = new List<ThingCategoryItem>();
  private static List<ThingCategoryItem> m_RawCategoryList = new List<ThingCategoryItem>();
  private static Dictionary<int, ThingCategoryItem> m_Categories = new Dictionary<int, ThingCategoryItem>();
  private static Dictionary<int, ThingCategoryItem> m_RawCategories = new Dictionary<int, ThingCategoryItem>();

  /// <summary>
  /// Asks for a category tree; unless forceUpdate, a tree read already is kept.
  /// </summary>
  public static IEnumerator RequestCategory( ThingCategoryType type , bool forceUpdate )
  {
    bool raw = type == ThingCategoryType.RawThing;
    List<ThingCategoryItem> list = raw ? m_RawCategoryList : m_CategoryList;
    if( !forceUpdate && list.Count > 0 )
    {
      yield break;
    }
    MyWebRequest request = RequestData.Request( raw ? MyGlobal.API_ThingRawCategoryUrl : MyGlobal.API_ThingCategoryUrl );
    yield return request;
    List<CategoryData> data = RequestData.ReadData<List<CategoryData>>( request );
    if( data != null )
    {
      Dictionary<int, ThingCategoryItem> items = raw ? m_RawCategories : m_Categories;
      list.Clear();
      items.Clear();
      foreach( CategoryData category in data )
      {
        list.Add( AddCategory( category , null , items ) );
      }
    }
  }

  private static ThingCategoryItem AddCategory( CategoryData data , ThingCategoryItem parent , Dictionary<int, ThingCategoryItem> items )
  {
    var item = new ThingCategoryItem( data.name , data.id );
    item.Parent = parent;
    items[data.id] = item;
    if( data.children != null )
    {
      foreach( CategoryData child in data.children )
      {
        AddCategory( child , item , items );
      }
    }
    return item;
  }

  /// <summary>
  /// Asks for both trees.
  /// </summary>
  public static IEnumerator RequestAllCategory()
  {
    yield return RequestCategory( ThingCategoryType.Thing , false );
    yield return RequestCategory( ThingCategoryType.RawThing , false );
  }

  public static List<ThingCategoryItem> GetCategoryList()
  {
    return m_CategoryList;
  }

  public static List<ThingCategoryItem> GetRawCategoryList()
  {
    return m_RawCategoryList;
  }

  /// <summary>
  /// The thing category of that id, or null.
  /// </summary>
  public static ThingCategoryItem GetCategoryItem( int id )
  {
    ThingCategoryItem item;
    return m_Categories.TryGetValue( id , out item ) ? item : null;
  }

  /// <summary>
  /// The raw-thing category of that id, or null.
  /// </summary>
  public static ThingCategoryItem GetRawCategoryItem( int id )
  {
    ThingCategoryItem item;
    return m_RawCategories.TryGetValue( id , out item ) ? item : null;
  }
}

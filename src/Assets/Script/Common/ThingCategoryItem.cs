/// <summary>
/// A category of things: its name and id, under its parent category if it has one.
/// </summary>
public class ThingCategoryItem
{
  private string m_Name;
  private int m_Id;

  public ThingCategoryItem( string name , int id )
  {
    m_Name = name;
    m_Id = id;
  }

  public string Name
  {
    get { return m_Name; }
  }

  public int Id
  {
    get { return m_Id; }
  }

  internal ThingCategoryItem Parent { get; set; }

  /// <summary>
  /// The names from the top category down, e.g. "Stage/Backdrop".
  /// </summary>
  public string WholeName
  {
    get { return Parent != null ? Parent.WholeName + "/" + m_Name : m_Name; }
  }
}

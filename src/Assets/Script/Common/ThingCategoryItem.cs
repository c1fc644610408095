/// <summary>
/// A thing category: its id and name, and its whole name (the name under its parent's).
/// </summary>
public class ThingCategoryItem
{
  public int id;
  public string name = string.Empty;
  public ThingCategoryItem parent;

  public ThingCategoryItem( string name , int id )
  {
    this.name = name;
    this.id = id;
  }

  public string WholeName
  {
    get { return parent != null ? parent.WholeName + "/" + name : name; }
  }
}

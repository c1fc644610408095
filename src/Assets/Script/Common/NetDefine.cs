/*
 * Another part of MyGlobal, holding version strings, the run mode and the web API endpoints. Each
 * endpoint is built by joining a root URL with a path when the static fields initialise. Some end
 * in a slash or an open query parameter, so callers append an id or a value.
 */
using UnityEngine;

public partial class MyGlobal
{
  public static string APP_Version_Launcher = "0.6.3";//引导程序
  public static string APP_Version = "0.6.6";//正式软件
  public static string DATA_Version = "134";//数据版本

  public enum GameMode
  {
    Tool = 0,//工具
    Game = 1,//游戏
  }

  public static GameMode gameMode = GameMode.Tool;

  /// <summary>
  /// Derived URLs are joined once at static initialisation, so reassigning a root later does not
  /// change any endpoint already built from it. The roots must also stay above the fields that use
  /// them, since initialisers in a file run in textual order and a root read too early is still
  /// null.
  /// </summary>
  public static string API_RootUrl = "https://api.decorplanner.example/api/material/client/v1";
  public static string API_RootUrl_V2 = "https://api.decorplanner.example/api/material/client/v2";

  public static string API_LoginUrl = API_RootUrl + "/authorization";
  public static string API_UpTokenUrl = API_RootUrl + "/upToken";

  public static string API_SoftVersionUrl = API_RootUrl + "/soft/version/";
  public static string API_SoftBannerUrl = API_RootUrl + "/soft/banner";
  public static string API_CommonListUrl = API_RootUrl + "/common/resource";

  public static string API_ThingRawCategoryUrl = API_RootUrl + "/original/material/category";
  public static string API_ThingCategoryUrl = API_RootUrl + "/material/category";
  public static string API_CaseCategoryUrl = API_RootUrl + "/program/category";

  public static string API_ThingRawListUrl = API_RootUrl + "/original/material?parent_category_id=";
  public static string API_ThingListUrl = API_RootUrl + "/material?parent_category_id=";
  /// <summary>
  /// The simple and group add endpoints are identical strings.
  /// </summary>
  public static string API_ThingSimpleAddUrl = API_RootUrl + "/material/";
  public static string API_ThingGroupAddUrl = API_RootUrl + "/material/";

  public static string API_HallListUrl = API_RootUrl + "/hall";
  /// <summary>
  /// The hall layout list, info and add endpoints use the second API root, while the delete
  /// endpoint stays on the first.
  /// </summary>
  public static string API_HallLayoutListUrl = API_RootUrl_V2 + "/house/type";
  public static string API_HallLayoutInfoUrl = API_RootUrl_V2 + "/house/type/";
  public static string API_HallLayoutAddUrl = API_RootUrl_V2 + "/house/type/";
  public static string API_HallLayoutDelUrl = API_RootUrl + "/house/type/";

  public static string API_HouseThingListUrl = API_RootUrl + "/house/resource";

  public static string API_CaseListUrl = API_RootUrl + "/program?category_id=";
  public static string API_CaseInfoUrl = API_RootUrl_V2 + "/program/";
  public static string API_CaseAddUrl = API_RootUrl_V2 + "/program/";
  public static string API_CaseShareUrl = API_RootUrl + "/program/";

  public static string API_ThingFavoriteListUrl = API_RootUrl + "/material/favorite";
  public static string API_ThingFavoriteAddUrl = API_RootUrl + "/material/";

  public static string API_ThingFogetPswCodeUrl = API_RootUrl + "/phone/code";
  public static string API_ThingFogetPswCodeCheckUrl = API_RootUrl + "/phone/code/check";
  public static string API_ThingFogetPswSetUrl = API_RootUrl + "/password/forget";

  public static string API_UploadFileUrl = "http://upload.qiniup.com";
  public static string API_UploadPictureUrl = "http://upload.qiniup.com";

  public static string API_SubmitDebugUrl = API_RootUrl + "/exception/notice";

}

/*
 * Holds shared constants in one part of the partial MyGlobal class: Unity layer indices, tag
 * strings and user-facing message texts in Chinese. Every member is a compile-time const, so other
 * code gets the value baked in when it is compiled.
 */
using UnityEngine;

public partial class MyGlobal
{
  #region 渲染层相关
  /// <summary>
  /// These are layer indices, not masks: Unity accepts 0 to 31, and a mask for one layer is a
  /// shift, e.g. 1 &lt;&lt; Layer_3DSelected gives 262144.
  /// </summary>
  public const int Layer_Hall = 8;
  public const int Layer_Corrider = 9;
  public const int Layer_3DAxis = 15;
  public const int Layer_3DThing = 16;
  public const int Layer_RTShowThing = 17;
  public const int Layer_3DSelected = 18;
  /// <summary>
  /// Hall things take 21 to 25 and corridor things take 26 to 30, so the two groups of five are
  /// contiguous and overlap neither each other nor the single layers 8 to 18.
  /// </summary>
  public const int Layer_Hall_Thing1 = 21;
  public const int Layer_Hall_Thing2 = 22;
  public const int Layer_Hall_Thing3 = 23;
  public const int Layer_Hall_Thing4 = 24;
  public const int Layer_Hall_Thing5 = 25;
  public const int Layer_Corrider_Thing1 = 26;
  public const int Layer_Corrider_Thing2 = 27;
  public const int Layer_Corrider_Thing3 = 28;
  public const int Layer_Corrider_Thing4 = 29;
  public const int Layer_Corrider_Thing5 = 30;
  #endregion

  #region tag

  /// <summary>
  /// tag 灯光
  /// </summary>
  public const string lightToAllLayout = "-1";
  /// <summary>
  /// Like lightToAllLayout, this is a string rather than a number, so comparisons must be against
  /// the text -2, not the integer -2.
  /// </summary>
  public const string lightNotToAllLayout = "-2";
  /// <summary>
  /// Tag strings must match tags defined in the project's tag list for Unity tag lookups such as
  /// CompareTag to find them.
  /// </summary>
  public const string Tag_Light = "Light";
  public const string LightIcon = "LightIcon";

  public const string CookieLightTag = "cooklight";

  public const string hallTopTag = "hallroof";
  #endregion

  #region 提示信息

  /// <summary>
  /// The messages from here on are Chinese text. This one says the current wedding material cannot
  /// be saved.
  /// </summary>
  public const string thingUpdatError = "当前婚礼素材不能保存";

  public const string quitAppTipStr = "确定退出客户端";

  public const string revokeTipStr = "无法撤销";

  public const string recoveryTipStr = "无法恢复";

  /// <summary>
  /// 区域节点无法复制、无法删除等除移动位置外的所有操作
  /// </summary>
  public const string areaNodeCopyError = "区域节点无法复制、无法删除等除移动位置外的所有操作";

  /// <summary>
  /// 物件数据出错无法成组
  /// </summary>
  public const string sampleMakeGroupError = "物件数据出错无法成组";

  /// <summary>
  /// 不同区域婚礼素材不能成组
  /// </summary>
  public const string diffAreaMakeGroupError = "不同区域婚礼素材不能成组";

  /// <summary>
  /// 不是单个组合物件不能解组
  /// </summary>
  public const string multiThingRemoveGroupError = "不是单个组合物件不能解组";

  /// <summary>
  /// 单一素材不能解组
  /// </summary>
  public const string sampleRemoveGroupError = "单一素材不能解组";

  /// <summary>
  /// 只有转换物才可以解组提示
  /// </summary>
  public const string prefabThingRemoveGroupError = "不能解组，必须拆分后变成组合件才可以解组";

  /// <summary>
  /// 当前原始素材无法复制提示
  /// </summary>
  public const string originalSourceCopyError = "当前原始素材无法复制";

  /// <summary>
  /// autoGeneratError and replaceThingError state the same rule for auto-generation and for
  /// replacement: only one single wedding material or one single grouped item is allowed.
  /// </summary>
  public const string autoGeneratError = "只能对单个婚礼素材、单个组合物件进行自动生成功能";

  public const string replaceThingError = "只能对单个婚礼素材、单个组合物件进行替换";

  public const string modifyOriginalSaveTip = "当前原始素材未保存，是否保存";

  public const string modifySourceSaveTip = "当前婚礼素材未保存，是否保存";

  public const string modifyCaseSaveTip = "当前婚礼方案未保存，是否保存";

  /// <summary>
  /// yesTipStr and noTipStr hold the words for yes and no, which pair with the yes-or-no save
  /// questions such as modifyCaseSaveTip.
  /// </summary>
  public const string yesTipStr = "是";

  public const string noTipStr = "否";

  public const string hallLoadThingErrorTip = "宴会厅中不能摆放婚礼素材和灯光，请到婚礼方案区域摆放";

  public const string shareIPhoneSaveTip = "需要先保存，才能同步到手机";

  public const string shareIPhoneModleTip = "打开婚礼方案才能同步到手机";

  /// <summary>
  /// The two timeout messages differ only in the action that failed: saving here, and loading in
  /// timeOutErrorLoading.
  /// </summary>
  public const string timeOutErrorSave = "请求超时，保存失败";

  public const string timeOutErrorLoading = "请求超时，加载失败";
  /// <summary>
  /// 当前宴会厅户型未保存，请先保存
  /// </summary>
  public const string modifyDrawHallSaveTip = "当前宴会厅户型未保存，请先保存";
  /// <summary>
  /// 是否要清理画布
  /// </summary>
  public const string clearCanvasTip = "是否要清理画布";

  /// <summary>
  /// 双击这里可以删除改点
  /// </summary>
  public const string deletePointTip = "双击这里可以删除改点";
  /// <summary>
  /// 已存在舞台，不能再加入舞台
  /// </summary>
  public const string stageAnchorExistTip = "已存在舞台，不能再加入舞台";
  /// <summary>
  /// 已存在签到区，不能再加入签到区
  /// </summary>
  public const string signAnchorExistTip = "已存在签到区，不能再加入签到区";
  /// <summary>
  /// 已存在甜品区，不能再加入甜品区
  /// </summary>
  public const string foodAnchorExistTip = "已存在甜品区，不能再加入甜品区";

  /// <summary>
  /// 已存在迎宾区，不能再加入迎宾区
  /// </summary>
  public const string welcomeAnchorExistTip = "已存在迎宾区，不能再加入迎宾区";

  /// <summary>
  /// 请在2D户型中加入舞台
  /// </summary>
  public const string notStageAchors = "请在2D户型中加入舞台";

  /// <summary>
  /// 请在2D户型中加入签到区
  /// </summary>
  public const string notSignAchors = "请在2D户型中加入签到区";

  /// <summary>
  /// 请在2D户型中加入甜品区
  /// </summary>
  public const string notFoodAchors = "请在2D户型中加入甜品区";

  /// <summary>
  /// 请在2D户型中加入迎宾区
  /// </summary>
  public const string notWelcomeAchors = "请在2D户型中加入迎宾区";
  /// <summary>
  /// 请在有2D户型的酒店尝试
  /// </summary>
  public const string notHallLoyoutDecorateTip = "请在有2D户型的酒店尝试";
  /// <summary>
  /// 请使用比例尺对齐临摹图一段墙，输入实际墙的长度
  /// </summary>
  public const string ratioSetTip = "请使用比例尺对齐临摹图一段墙，输入实际墙的长度";
  /// <summary>
  /// T台只能作为对齐参考对象
  /// </summary>
  public const string alignmentTStageTip = "T台只能作为对齐参考对象";

  /// <summary>
  /// 宴会物件编辑中不能摆放灯光
  /// </summary>
  public const string decoLoadThingErrTip = "宴会物件编辑中不能摆放灯光";
  #endregion
}

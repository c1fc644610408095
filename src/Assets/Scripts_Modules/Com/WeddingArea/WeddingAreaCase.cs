/*
 * Builds a wedding case out of a fixed set of child areas: hall, stage, welcome, sign, food, main
 * table, guest table, truss light and decorate. InitCase must run first; it creates each area as a
 * child GameObject and fills m_AreaList, and every other method searches that list by area type or
 * name. Area anchors come either from anchor transforms in a scene node or from 2D hall plan data,
 * whose coordinates are scaled by 1e-3. Save and load go through XML, and the loaders are
 * coroutines that update shared progress counters while they run. For table areas, most lookups
 * return the group's current member area rather than the group itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml;
using HBLib;

public class WeddingAreaCase : WeddingArea
{
	/// <summary>
	/// Filled only by InitCase, and the insertion order there is the order used for lookups,
	/// switching, saving and loading. Until InitCase runs the list is empty, so WorkingArea and
	/// SwitchWorkingArea would index out of range.
	/// </summary>
	private List<WeddingArea> m_AreaList = new List<WeddingArea>();
	/// <summary>
	/// Starts at 0, which is the hall because InitCase adds it first.
	/// </summary>
	private int m_WorkingAreaIdx;
	/// <summary>
	/// Passed to each area's LoadAnchorFromXml during LoadFromXml. ClearThings resets it to false.
	/// </summary>
	private bool m_IsHallMatchMode;
	
	/// <summary>
	/// Rebuilt on every SaveToXml call from all non-decorate areas. The getter hands out this same
	/// list, so callers see it change on the next save.
	/// </summary>
	private List<string> m_AllThingIds 		= new List<string>();
	public List<string> AllThingIds 		{ get { return m_AllThingIds; } }
	
	public bool hallMatchMode {
		get { return m_IsHallMatchMode; }
		set { m_IsHallMatchMode = value; }
	}
	
	/// <summary>
	/// Starts true so LoadedProgress reports 1 when no load has been started.
	/// </summary>
	private bool m_IsLoadDone = true;
	public bool IsLoadDone { get { return m_IsLoadDone; } }
		
	/// <summary>
	/// Comes from the ThingCount attribute of the node being loaded, or 0 when the attribute is
	/// missing.
	/// </summary>
	private int m_LoadTotalCount = 0;
	private int m_loadedCount = 0;
	
	/// <summary>
	/// Returns 1 unless a load is running. Example: 25 of 100 things loaded gives 0.25; with a
	/// total of 0 it returns 0 until the load finishes.
	/// </summary>
	public float LoadedProgress()
	{
		float progress = 1f;
		if(!m_IsLoadDone){
			progress = m_LoadTotalCount > 0 ? (float)m_loadedCount / (float)m_LoadTotalCount : 0f;
		}
		return progress; 
	}
	
	//编辑的对象
	public WeddingArea WorkingArea {
		// Looks up the area at m_WorkingAreaIdx and, for the main or guest table group, returns
		// the group's own working member, so an editor acting on this never gets the group
		// container.
		get 
		{
			WeddingArea area = m_AreaList[m_WorkingAreaIdx];
			if( area.AreaType == WeddingAreaType.MainTable || 
				area.AreaType == WeddingAreaType.GuestTable)
			{
				//是桌子区域的当前区域是其下的成员区域
				WeddingAreaTableGroup tableGroup = area as WeddingAreaTableGroup;
				area = tableGroup.WorkingArea;
			}
			
			return area;
		}
	}
	
	/// <summary>
	/// Set only by SetAreaAnchorFromHall2D when bOnlyTables is false. GetTargetPointInRegion reads
	/// it to move points between scene coordinates and region coordinates.
	/// </summary>
	private Vector3 m_hallRootPosition;
	
	//初始化Case
	public void InitCase(string name, string aliasName, bool matchMode = false)
	{
		//默认匹配模式为false
		m_IsHallMatchMode = matchMode;
		
		//Case区域
		InitArea(name, aliasName, WeddingAreaType.Case);
		
		//刷新各子区域
		m_AreaList.Add( CreateWeddingArea(WeddingAreaType.Hall,		"hall",			"宴会厅") );
		// The hall, added just above, sits at index 0. Lookups such as GetArea stop at the first
		// match, so each type appears once here.
		m_AreaList.Add( CreateWeddingArea(WeddingAreaType.Stage,	"stagearea",	"主舞台") );
		m_AreaList.Add( CreateWeddingArea(WeddingAreaType.Welcome,	"welcomearea",	"迎宾区") );
		m_AreaList.Add( CreateWeddingArea(WeddingAreaType.Sign,		"signarea",		"签到区") );
		m_AreaList.Add( CreateWeddingArea(WeddingAreaType.Food,		"foodarea",		"甜品区") );
		m_AreaList.Add( CreateWeddingAreaTable(WeddingAreaType.MainTable,	"maintable",	"主桌") );
		m_AreaList.Add( CreateWeddingAreaTable(WeddingAreaType.GuestTable,	"guesttable",	"客桌") );
		m_AreaList.Add( CreateWeddingAreaTruss(WeddingAreaType.TrussLight,	"trusslight",	"桁架灯") );
		m_AreaList.Add( CreateWeddingArea(WeddingAreaType.Decorate,		"decorate",		"厅物件") );
	}
	
	//创建子区域
	private WeddingArea CreateWeddingArea(WeddingAreaType type, string name, string aliasName)
	{
		// The new GameObject takes the area name, and it is parented under the case transform so
		// that moving or disabling the case carries every area with it.
		WeddingArea area = new GameObject(name).AddComponent<WeddingArea>();
		area.InitArea(name, aliasName, type);
		area.ParentThing = this;
		area.gameOjbect.transform.parent = this.gameOjbect.transform;
		return area;
	}
	
	//创建桌子区域
	private WeddingAreaTableGroup CreateWeddingAreaTable(WeddingAreaType type, string name, string aliasName)
	{
		// Same wiring as CreateWeddingArea, but the table group is set up through InitTableGroup
		// instead of InitArea.
		WeddingAreaTableGroup area = new GameObject(name).AddComponent<WeddingAreaTableGroup>();
		area.InitTableGroup(name, aliasName, type);
		area.ParentThing = this;
		area.gameOjbect.transform.parent = this.gameOjbect.transform;
		return area;
	}
	
	//创建桁架区域
	private WeddingAreaTrussGroup CreateWeddingAreaTruss(WeddingAreaType type, string name, string aliasName)
	{
		// Same wiring as CreateWeddingArea, using the truss group component.
		WeddingAreaTrussGroup area = new GameObject(name).AddComponent<WeddingAreaTrussGroup>();
		area.InitArea(name, aliasName, type);
		area.ParentThing = this;
		area.gameOjbect.transform.parent = this.gameOjbect.transform;
		return area;
	}
	
	//清除物件，不包括Case自身
	public override void ClearThings(bool removeNode = true)
	{
		// Resets match mode and clears each child area, passing removeNode through. Things
		// attached directly to the case are not touched.
		m_IsHallMatchMode = false;
		for(int i=0; i<m_AreaList.Count; i++){
			m_AreaList[i].ClearThings(removeNode);
		}
	}
	
	//获取物件数量
	public int GetThingNums(bool forCase = true)
	{
		// With forCase true, decorate things are left out. Example: hall 3, stage 5, decorate 4
		// gives 8; with forCase false it gives 12. Only top-level entries of each ThingList are
		// counted.
		int tm = 0;
		foreach(WeddingArea wa in m_AreaList){
			if(!forCase || wa.AreaType != WeddingAreaType.Decorate)
				tm += wa.ThingList.Count;
		}
		return tm;
	}
	
	//根据名称获取区域
	private WeddingArea GetAreaByName(string areaName)
	{
		// Compares names case-insensitively, so "Hall" matches "hall". Returns null when nothing
		// matches; for table groups it returns the current member area.
		WeddingArea area = null;
		for(int i=0; i<m_AreaList.Count; i++){
			if(areaName.Equals(m_AreaList[i].Name, System.StringComparison.OrdinalIgnoreCase)){
				area = m_AreaList[i];
				if( area.AreaType == WeddingAreaType.MainTable || 
					area.AreaType == WeddingAreaType.GuestTable)
				{
					//是桌子区域的当前区域是其下的成员区域
					WeddingAreaTableGroup tableGroup = area as WeddingAreaTableGroup;
					area = tableGroup.WorkingArea;
				}
				break;
			}
		}
		return area;
	}
	
	//根据区域类型获取区域
	public WeddingArea GetArea(WeddingAreaType areaType)
	{
		// Returns the first area of the given type, or null when none exists. For table types it
		// returns the group's working member, not the group.
		WeddingArea area = null;
		for(int i=0; i<m_AreaList.Count; i++){
			if(m_AreaList[i].AreaType == areaType){
				area = m_AreaList[i];
				if( areaType == WeddingAreaType.MainTable || 
					areaType == WeddingAreaType.GuestTable)
				{
					//是桌子区域的当前区域是其下的成员区域
					WeddingAreaTableGroup tableGroup = area as WeddingAreaTableGroup;
					area = tableGroup.WorkingArea;
				}
				break;
			}
		}
		return area;
	}
	
	//根据区域类型获取桌子组
	public WeddingAreaTableGroup GetTableGroup(bool bMainTable)
	{
		// Unlike GetArea, this returns the table group container itself, which is what the anchor
		// and clone methods below need.
		WeddingAreaTableGroup tableGroup = null;
		WeddingAreaType areaType = bMainTable ? WeddingAreaType.MainTable : WeddingAreaType.GuestTable;
		for(int i=0; i<m_AreaList.Count; i++){
			if(m_AreaList[i].AreaType == areaType){
				tableGroup = m_AreaList[i] as WeddingAreaTableGroup;
				break;
			}
		}
		return tableGroup;
	}
	
	//获取桁架组
	public WeddingAreaTrussGroup GetTrussGroup()
	{
		// Returns null if no truss area was created or the cast fails.
		WeddingAreaTrussGroup trussGroup = null;
		for(int i=0; i<m_AreaList.Count; i++){
			if(m_AreaList[i].AreaType == WeddingAreaType.TrussLight){
				trussGroup = m_AreaList[i] as WeddingAreaTrussGroup;
				break;
			}
		}
		return trussGroup;
	}
	
	//切换当前工作区域
	public void SwitchWorkingArea(WeddingAreaType areaType)
	{
		// Nothing is hidden, and no camera anchor is recorded, when the target type equals the
		// current one. Leaving the hall hides every area because the hall view shows them all;
		// leaving any other area hides just that one.
		WeddingArea nowArea = m_AreaList[m_WorkingAreaIdx]; 
		if(nowArea.AreaType != areaType){
			if(nowArea.AreaType == WeddingAreaType.Hall){
				for(int i=0; i<m_AreaList.Count; i++){
					m_AreaList[i].Toggle(false, false);
				}
			}else{
				nowArea.Toggle(false, false);
			}
			nowArea.RecordCameraAnchor();
		}
		
		// If no area has the requested type, the index stays put and the current area is simply
		// shown again below.
		for(int i=0; i<m_AreaList.Count; i++){
			if(m_AreaList[i].AreaType == areaType){
				m_WorkingAreaIdx = i;
				break;
			}
		}
		
		// Entering the hall shows all areas with the second flag true; any other area is shown
		// alone with false. The camera anchor saved for that area is restored last.
		WeddingArea newArea = m_AreaList[m_WorkingAreaIdx];
		if(newArea.AreaType == WeddingAreaType.Hall){
			for(int i = 0; i < m_AreaList.Count; i++)
				m_AreaList[i].Toggle(true, true);
		}else{
			newArea.Toggle(true, false);
		}
		newArea.RestoreCameraAnchor();
	}
	
	//根据Node上挂载的锚点位置设置区域的锚点位置
	public void SetAreaAnchorFromNode(Transform anchorRoot)
	{
		// Anchor transforms are looked up as direct children of anchorRoot, named after each area
		// followed by "Anchor".
		foreach(WeddingArea wa in m_AreaList){
			if(wa.AreaType == WeddingAreaType.MainTable ||
				wa.AreaType == WeddingAreaType.GuestTable )
			{
				//桌子区域集
				WeddingAreaTableGroup tableGroup = wa as WeddingAreaTableGroup;
				tableGroup.ClearCloneThings();
				
				int tableCloneIdx = 0;
				for(int i=0; i<anchorRoot.childCount; i++){
					Transform item = anchorRoot.GetChild(i);
					// This is a prefix match. Example for area "maintable": "maintableAnchor" is
					// the primary anchor (second argument false), while "maintableAnchor2" also
					// matches and is passed as a clone (true).
					if(item.name.IndexOf(wa.Name) == 0){
						tableGroup.SetAreaAnchorFromNode(item, item.name != wa.Name + "Anchor");
						tableCloneIdx++;
					}
				}
				// Sorting is flagged only when exactly 18 matching nodes were found for the group.
				if(tableCloneIdx == 18)
					tableGroup.GrowNeedToSort = true;
				// The false argument is passed straight into the group's move-path anchor reset.
				tableGroup.ResetAnchorForMovePath(false);
			}else{
				string name = wa.Name;
				// The decorate area has no anchor node of its own and reuses the hall's,
				// "hallAnchor".
				if(wa.AreaType == WeddingAreaType.Decorate){
					name = GetArea(WeddingAreaType.Hall).Name;
				}
				
				// When no anchor node is found, the area keeps whatever anchor it already had and
				// ApplyAnchor is not called.
				Transform anchor = anchorRoot.Find(name + "Anchor");
				if(anchor){
					wa.areaAnchor.FromObject(anchor);
					//宴会厅必须确保在地面上
					if(wa.AreaType == WeddingAreaType.Hall){
						// The hall's rotation is zeroed so it always sits level on the ground.
						wa.areaAnchor.rotation = Vector3.zero;
					}
					wa.ApplyAnchor();
					HBLog.Debug("-- hall anchor " + wa.Name + " position: " + wa.areaAnchor.position);
				}
			}
		}
		
		// Truss clones are cleared with false, and no truss anchors are set from the node here.
		WeddingAreaTrussGroup trussGroup = GetTrussGroup();
		trussGroup.ClearCloneThings(false);
	}
	
	//从2D宴会厅设置各个区域的锚点
	public void SetAreaAnchorFromHall2D(List<FenvoVan.CRThing> hallThingList, 
										List<FenvoVan.CRThing> hallTableList, 
										FenvoVan.CRRegion hallRegion, 
										Vector3 hallRootPos,
										int tableNum = 0, 
										bool bOnlyTables = false)
	{
		// With bOnlyTables set, the hall, the four placed areas, decorate and truss are all
		// skipped, and only the table anchors are rebuilt.
		if(!bOnlyTables){
			m_hallRootPosition = hallRootPos;
			WeddingArea hall = GetArea(WeddingAreaType.Hall);
			if(hallRegion != null && hall != null){
				// The hall is centred on the region's bounding box. Example: boxMin (0,0) and
				// boxMax (20000,10000) give (10,5), so the anchor lands at (10,0,5) plus
				// hallRootPos.
				Vector2 hallPos = (hallRegion.boxMin + hallRegion.boxMax) * 1e-3f * 0.5f;
				hall.areaAnchor.position = new Vector3(hallPos.x, 0f, hallPos.y) + hallRootPos;
				hall.areaAnchor.rotation = new Vector3(0f, 180f, 0f);
			}
			
			foreach(WeddingArea wa in m_AreaList){
				// Only stage, welcome, sign and food map to a plan thing type. Every other area
				// stays Invalid and is skipped by this loop.
				FenvoVan.CRThingType thingType = FenvoVan.CRThingType.Invalid;
				if(wa.AreaType == WeddingAreaType.Stage){
					thingType = FenvoVan.CRThingType.Stage;
				}else if(wa.AreaType == WeddingAreaType.Welcome){
					thingType = FenvoVan.CRThingType.Welcome;
				}else if(wa.AreaType == WeddingAreaType.Sign){
					thingType = FenvoVan.CRThingType.Sign;
				}else if(wa.AreaType == WeddingAreaType.Food){
					thingType = FenvoVan.CRThingType.Food;
				}
				
				if(thingType != FenvoVan.CRThingType.Invalid){
					FenvoVan.CRThing anchorThing = null;
					// The first plan thing of the matching type wins; any later ones are ignored.
					foreach(FenvoVan.CRThing thing in hallThingList){
						if(thing.type == thingType){
							anchorThing = thing;
							break;
						}
					}
					
					if(anchorThing != null){
						//区域存在
						wa.IsAreaExist = true;
						wa.areaAnchor.position = new Vector3(anchorThing.position.x, 0f, anchorThing.position.y) * 1e-3f + hallRootPos;
						float anchorAngle = anchorThing.rotateAngle;
						// The angle is wrapped once into 0–360 and then snapped. Within 45° of 0
						// it becomes 180, strictly between 135 and 225 it becomes 0, and other
						// angles are kept. Example: 10 gives 180, 170 gives 0, 90 stays 90.
						anchorAngle = anchorAngle < 0f ? anchorAngle + 360f : anchorAngle > 360f ? anchorAngle - 360f : anchorAngle;
						if(anchorAngle <= 45f || anchorAngle >= 315f){
							anchorAngle = 180f;
						}else if(anchorAngle > 135f && anchorAngle < 225f){
							anchorAngle = 0f;
						}
						wa.areaAnchor.rotation = new Vector3(0f, anchorAngle, 0f);
						//箭头偏移0.1米
						Vector3 offsetDir = GetAnchorRotateDir(anchorAngle);
						wa.areaAnchor.position += offsetDir * 0.1f;
						//区域缩放倍率
						Vector3 ruleSize = FenvoVan.CRThingRule.GetThingRuleSize(anchorThing.type);
						// Scale is the plan size divided by the rule width, and ratios within
						// about 10% are treated as 1. Example: 3600/3000 = 1.2 scales the area to
						// 1.2, while 3150/3000 = 1.05 leaves it at 1.
						float newScale = anchorThing.size / ruleSize.x;
						if(newScale > 1.1f || newScale < 0.9f)
							wa.areaAnchor.scale = Vector3.one * newScale;
						else
							wa.areaAnchor.scale = Vector3.one;
						
						wa.ApplyAnchor();
						HBLog.Debug("-- hall2d anchor " + wa.Name + " position: " + wa.areaAnchor.position);
						//如果存在舞台则宴会厅围绕在舞台四周
						if(anchorThing.type == FenvoVan.CRThingType.Stage && hall != null){
							hall.areaAnchor.FromAnchor(wa.areaAnchor);
							offsetDir = GetAnchorRotateDir(hall.areaAnchor.rotation.y);
							hall.areaAnchor.position += offsetDir * 10f;
							hallRegion = FenvoVan.CloseRegionManager.Instance.GetRegionIncludePoint(anchorThing.position);
						}
					}else{
						wa.IsAreaExist = false;
					}
				}
			}
			
			//确保宴会厅不超出区域
			if(hallRegion != null){
				// Keeps the hall anchor at least 4 inside each side of the region box. Example:
				// regionMin.x 0 with root x 0 raises any x below 4 up to 4.
				Vector2 regionMin = hallRegion.boxMin * 1e-3f;
				Vector2 regionMax = hallRegion.boxMax * 1e-3f;
				Vector3 anchorPos = hall.areaAnchor.position;
				//+4米是限制中在区域边框内
				if(anchorPos.x < regionMin.x + 4f + hallRootPos.x){
					anchorPos.x = regionMin.x + 4f + hallRootPos.x;
				}else if(anchorPos.x > regionMax.x - 4f + hallRootPos.x){
					anchorPos.x = regionMax.x - 4f + hallRootPos.x;
				}
				if(anchorPos.z < regionMin.y + 4f + hallRootPos.z){
					anchorPos.z = regionMin.y + 4f + hallRootPos.z;
				}else if(anchorPos.z > regionMax.y - 4f + hallRootPos.z){
					anchorPos.z = regionMax.y - 4f + hallRootPos.z;
				}
				hall.areaAnchor.position = anchorPos;
			}
			// The hall anchor is applied here whether or not a region clamp took place.
			hall.ApplyAnchor();
			
			// The decorate area is placed at the hall root with zero rotation and applied relative
			// to the hall anchor.
			WeddingArea decorateArea = GetArea(WeddingAreaType.Decorate);
			decorateArea.areaAnchor.position = hallRootPos;
			decorateArea.areaAnchor.rotation = Vector3.zero;
			decorateArea.ApplyAnchor(hall.areaAnchor);
		}
		
		// Both table groups lose their clones first. Then the first table of each type sets the
		// group's primary anchor, and each later table is added as a clone through the third
		// argument.
		WeddingAreaTableGroup mainTableGroup = GetTableGroup(true);
		WeddingAreaTableGroup guestTableGroup = GetTableGroup(false);
		mainTableGroup.ClearCloneThings();
		guestTableGroup.ClearCloneThings();
		
		bool bFirstMainTable = true;
		bool bFirstGuestTable = true;
		int tableIdx = 0;
		// Every table is placed at a fixed 180° rotation, whatever the plan angle.
		foreach(FenvoVan.CRThing thing in hallTableList){
			if(thing.type == FenvoVan.CRThingType.MainTable || thing.type == FenvoVan.CRThingType.GuestTable){
				Vector3 anchorPos = new Vector3(thing.position.x, 0f, thing.position.y) * 1e-3f;
				if(thing.type == FenvoVan.CRThingType.MainTable){
					mainTableGroup.SetAreaAnchorFromPosition(anchorPos + hallRootPos, 180f, !bFirstMainTable);
					bFirstMainTable = false;
				}else{
					guestTableGroup.SetAreaAnchorFromPosition(anchorPos + hallRootPos, 180f, !bFirstGuestTable);
					bFirstGuestTable = false;
				}
			}
			
			tableIdx++;
			// tableIdx counts every entry in hallTableList, tables or not. Example: tableNum 5
			// stops after the first five entries; 0 means no limit.
			if(tableNum > 0 && tableIdx >= tableNum)
				break;
		}
		
		if(!bOnlyTables){
			// Truss clones are cleared with true and rebuilt, one anchor per truss plan thing.
			WeddingAreaTrussGroup trussGroup = GetTrussGroup();
			trussGroup.ClearCloneThings(true);
			foreach(FenvoVan.CRThing thing in hallThingList){
				if(thing.type == FenvoVan.CRThingType.TrussLight){
					Vector3 anchorPos = new Vector3(thing.position.x, 0f, thing.position.y) * 1e-3f;
					Vector3 anchorScale = Vector3.one;
					float deltaHeight = Hall3D.GetHeightContainPosWithRegion(thing.position) * 1e-3f;
					float itemSize = thing.size * 1e-3f;
					// Width scales against 20 and height against 6. Example: size 10000 gives 10,
					// so x scale is 0.5; a height of 4.5 gives y scale 0.75, while 6 or more
					// leaves y at 1.
					anchorScale.x = itemSize / 20f;
					if(deltaHeight < 6f)
						anchorScale.y = deltaHeight / 6f;
					
					float anchorAngle = thing.rotateAngle;
					// Same wrap and snap as for the placed areas above, so 10 becomes 180 and 170
					// becomes 0.
					anchorAngle = anchorAngle < 0f ? anchorAngle + 360f : anchorAngle > 360f ? anchorAngle - 360f : anchorAngle;
					if(anchorAngle <= 45f || anchorAngle >= 315f){
						anchorAngle = 180f;
					}else if(anchorAngle > 135f && anchorAngle < 225f){
						anchorAngle = 0f;
					}
					trussGroup.SetAreaAnchorFromPosition(anchorPos + hallRootPos, anchorAngle, anchorScale);
				}
			}
		}
	}
	
	//保存到文件结点
	public override XmlElement SaveToXml(XmlDocument xmlDoc)
	{
		// Collects the ids of every thing outside the decorate area into m_AllThingIds, starting
		// from an empty list each time.
		m_AllThingIds.Clear();
		foreach(WeddingArea wa in m_AreaList){
			if(wa.AreaType != WeddingAreaType.Decorate){
				foreach(ThingObject to in wa.ThingList){
	    			to.GetThingAllIds(m_AllThingIds, false);
		    	}
			}
		}
		
		// This count covers only the top-level things of non-decorate areas. LoadFromXml reads it
		// back as the progress total.
		int areaThingCount = 0;
		foreach(WeddingArea wa in m_AreaList){
			if(wa.AreaType == WeddingAreaType.Decorate)
				continue;
			areaThingCount += wa.ThingList.Count;
		}
		
		XmlElement nodeList = xmlDoc.CreateElement("WeddingAreas");
		nodeList.SetAttribute("ThingCount", "" + areaThingCount);
		// Decorate is left out here and written separately by SaveDecorateToXml. Other areas are
		// written in m_AreaList order.
		for(int i=0; i<m_AreaList.Count; i++){
			if(m_AreaList[i].AreaType != WeddingAreaType.Decorate){
				nodeList.AppendChild(m_AreaList[i].SaveToXml(xmlDoc));
			}
		}
		
		// Only the two table groups write anchors. The "anchors" child is appended after all area
		// nodes, so a loader meets it last.
		XmlElement anchorList = xmlDoc.CreateElement("anchors");
		for(int i=0; i<m_AreaList.Count; i++){
			if(m_AreaList[i].AreaType == WeddingAreaType.MainTable || m_AreaList[i].AreaType == WeddingAreaType.GuestTable){
				anchorList.AppendChild(m_AreaList[i].SaveAnchorToXml(xmlDoc));
			}
		}
		nodeList.AppendChild(anchorList);
		
		return nodeList;
	}
	
	//从文件结点加载
	public IEnumerator LoadFromXml(XmlElement nodeList, RDCaseItem caseItem)
	{
		// This coroutine does nothing until it is iterated. IsLoadDone stays false and
		// LoadedProgress tracks the load until the last step finishes.
		HBProfileManager.Instance.BeginSample("WeddingArea::LoadFromXml");
		m_IsLoadDone = false;
		m_loadedCount = 0;
		if(nodeList.HasAttribute("ThingCount"))
		{
			// int.Parse throws on a ThingCount value that is not a number.
			m_LoadTotalCount = int.Parse(nodeList.GetAttribute("ThingCount"));
		}else{
			m_LoadTotalCount = 0;
		}
		
		HBLog.Debug("thing count: "+ m_LoadTotalCount);
		
		// Grow registrations are cleared before any thing is loaded; LoadDecorateFromXml does not
		// do this.
		GrowThingManager.Instance.ClearAll();

		//加载锚点属性
		foreach(XmlElement xe in nodeList)
        {
			// Anchor nodes are matched against the list's own area names, so table anchors go to
			// the group rather than its member. In files written by SaveToXml this node comes
			// last, so the things are loaded before the table anchors.
			if(xe.Name == "anchors"){
				foreach(XmlElement anchorNode in xe){
					WeddingArea area = null;
					for(int i=0; i<m_AreaList.Count; i++){
						if(anchorNode.Name.Equals(m_AreaList[i].Name, StringComparison.OrdinalIgnoreCase)){
							area = m_AreaList[i];
							area.LoadAnchorFromXml(anchorNode, caseItem.hallItem.is_layout, m_IsHallMatchMode);
							break;
						}
					}
				}
			}else{
				// For table nodes this resolves to the group's current member area, which then
				// receives the loaded things.
				WeddingArea area = GetAreaByName(xe.Name);
				if(area != null){
					GrowThingManager.Instance.SetWeddingArea(area.AreaType, area.gameObject);
					// Only the x scale of the area anchor is used; it adjusts light ranges in
					// LoadThingFromXml.
					float areaScale = area.areaAnchor.scale.x;
					
					HBProfileManager.Instance.BeginSample("WeddingArea::LoadFromXml - foreach");
					foreach(XmlElement thingNode in xe)
			        {
						LoadThingFromXml(thingNode, area, areaScale, caseItem.thingList, caseItem.hallItem.is_layout);
						m_loadedCount++;
						// Yields a frame after every tenth top-level thing. Example: 25 things
						// yield after the 10th and 20th, then once more before finishing.
						if(m_loadedCount % 10 == 0)
							yield return null;
					}
					HBProfileManager.Instance.EndSample();
				}
			}
	    }
		yield return null;
		
		m_IsLoadDone = true;
		HBProfileManager.Instance.EndSample();
	}
	
	//保存到文件结点
	public XmlElement SaveDecorateToXml(XmlDocument xmlDoc)
	{
		// If there is no decorate area, the element is still written, with ThingCount 0 and no
		// children.
		int decorateCount = 0;
		WeddingArea decorateArea = GetArea(WeddingAreaType.Decorate);
		if(decorateArea)
			decorateCount = decorateArea.ThingList.Count;
		
		XmlElement nodeList = xmlDoc.CreateElement("WeddingAreas");
		nodeList.SetAttribute("ThingCount", "" + decorateCount);
		if(decorateArea){
			nodeList.AppendChild(decorateArea.SaveToXml(xmlDoc));
		}
		return nodeList;
	}
	
	//从文件结点加载
	public IEnumerator LoadDecorateFromXml(XmlElement nodeList, RDHallItem hallItem)
	{
		// Same pacing and progress rules as LoadFromXml, but with no anchors, no grow reset, and a
		// fixed area scale of 1.
		HBProfileManager.Instance.BeginSample("WeddingArea::LoadDecorateFromXml");
		m_IsLoadDone = false;
		m_loadedCount = 0;
		if(nodeList.HasAttribute("ThingCount"))
		{
			m_LoadTotalCount = int.Parse(nodeList.GetAttribute("ThingCount"));
		}else{
			m_LoadTotalCount = 0;
		}
		
		HBLog.Debug("thing count: "+ m_LoadTotalCount);
		
		foreach(XmlElement xe in nodeList)
        {
			WeddingArea area = GetAreaByName(xe.Name);
			if(area != null){
				HBProfileManager.Instance.BeginSample("WeddingArea::LoadFromXml - foreach");
				foreach(XmlElement thingNode in xe){
					LoadThingFromXml(thingNode, area, 1f, hallItem.thingList, hallItem.is_layout);
					m_loadedCount++;
					if(m_loadedCount % 10 == 0)
						yield return null;
				}
				HBProfileManager.Instance.EndSample();
			}
	    }
		yield return null;

		m_IsLoadDone = true;
		HBProfileManager.Instance.EndSample();
	}
	
	//从系统节点加载物件
	public ThingObject LoadThingFromXml(XmlElement thingNode, 
										ThingObject parent, 
										float areaScale, 
										Dictionary<string, RDThingAsset> thingAssetList,
										bool bHallLayout)
	{
		// Recursive. Returns null for node names it does not handle, or when the asset fails to
		// load.
		ThingObject thingObject = null;
		if(thingNode.Name == "Group"){
			string tnName = thingNode.GetAttribute("name");
			// The group fires its Create event before its children are loaded, so each child
			// attaches to a group that already exists.
			ThingObject linkGroup = ThingManager.CreateEmpty(tnName, string.Empty, 0);
			if(parent != null){
				linkGroup.ParentThing = parent;
				linkGroup.gameOjbect.transform.parent = parent.gameOjbect.transform;
			}
			linkGroup.LoadFromXml(thingNode, false);
			ThingManager.DoThingEvent(linkGroup, parent, ThingEventType.Create, true);
			
			foreach(XmlElement xe in thingNode)
			{
				if(xe.Name == "ThingList")
				{
					foreach(XmlElement node in xe)
					{
						LoadThingFromXml(node, linkGroup, areaScale, thingAssetList, bHallLayout);
					}
				}
			}
			
			// A hidden group is deactivated only after all its children are in place.
			if(linkGroup.isHide)
				linkGroup.active = false;
			
			thingObject = linkGroup;
			// Stored grow types 1 through 6 are registered as they are. Otherwise a name starting
			// with "ani-" has its grow settings derived from the name and written back onto the
			// thing.
			if(GrowThingManager.Instance.EnableGrow){
				//更新植物生长的物件属性
				if(thingObject.GTType > 0 && thingObject.GTType < 7){
					GrowThingManager.Instance.AddGrowThing(linkGroup.gameObject, (GrowThingType)thingObject.GTType, thingObject.GTIsGroup, thingObject.GTLayer, (GrowAniType)thingObject.GTAniType, true);
				}else if(tnName.IndexOf("ani-") == 0){
					bool bGroup;
					int layer;
					GrowAniType aniType = GrowAniType.None;
					GrowThingType thingType = GrowThingManager.Instance.GetThingTypeByName(tnName, out bGroup, out layer, out aniType);
					thingObject.GTType = (int)thingType;
					thingObject.GTIsGroup = bGroup;
					thingObject.GTLayer = layer;
					thingObject.GTAniType = (int)aniType;
					GrowThingManager.Instance.AddGrowThing(linkGroup.gameObject, thingType, bGroup, layer, aniType, true);
				}
			}
		}else if(thingNode.Name == "Light"){
			// Any type attribute other than "Spot" gives a point light.
			LightType lightType = LightType.Point;
			if(thingNode.GetAttribute("type") == "Spot")
				lightType = LightType.Spot;
			
			thingObject = ThingManager.CreateLight(thingNode.GetAttribute("name"), lightType);
			Transform lightIconTransform = thingObject.gameObject.transform.Find("LightIcon");
			if(lightIconTransform)
				lightIconTransform.gameObject.SetActive(false);
			
			if(parent != null){
				thingObject.ParentThing = parent;
				thingObject.gameOjbect.transform.parent = parent.gameOjbect.transform;
			}
			thingObject.LoadFromXml(thingNode, false);
			
			//照明的范围受区域范围影响
			if(areaScale > 1.1f || areaScale < 0.9f)
				thingObject.thingLight.range = thingObject.thingLight.range * areaScale;
			
			ThingManager.DoThingEvent(thingObject, parent, ThingEventType.Create, true);
		}else if (thingNode.Name.IndexOf("T_") == 0){
			// Drops the two-character prefix. Example: "T_1234" looks up asset id "1234".
			string assetId = thingNode.Name.Substring(2);
			thingObject = ThingManager.LoadThingFromAsset(assetId, thingAssetList, parent);
			if(thingObject != null){
				thingObject.LoadFromXml(thingNode, false);
				ThingManager.DoThingEvent(thingObject, parent, ThingEventType.Create, true);
				
				// Things with this asset id are registered with the truss group, and they are
				// hidden whenever a hall layout is shown.
				if(assetId == "3518"){
					WeddingAreaTrussGroup trussGroup = GetTrussGroup();
					if(trussGroup != null){
						trussGroup.AddTrussLight(thingObject.gameObject);
					}
					
					//宴会厅布局不显示桁架灯
					if(bHallLayout)
						thingObject.gameObject.SetActive(false);
					else
						thingObject.gameObject.SetActive(true);
				}
			}
		}
		
		return thingObject;
	}
	
	//设置动画路径的坐标点属性
	public void SetMovePathWithAnchor(MovePath movePath, bool bHallLayout)
	{
		// Clears the path and then appends clips in a fixed order, numbered 2 through 8: stage
		// exit, stage to tables, main table, guest table, welcome, sign, food.
		movePath.InitMovePath(string.Empty, string.Empty, null);
		
		//宴会厅路径偏移
		float moveFromStage = 23.2f;
		float moveArriveStage = 14f;
		if(bHallLayout){
			moveFromStage = 19.2f;
			moveArriveStage = 10f;
		}

		//从电梯中出来
		AnchorObject stageAnchor = GetAreaAnchor(WeddingAreaType.Stage);
		float stageYAngle = stageAnchor.rotation.y;
		Vector3 faceDir = GetAnchorRotateDir(stageYAngle);
		// Example: stage at the origin with rotation 180 gives facing (0,0,-1). The target is then
		// (0,1.2,-23.2) and the source (0,1.2,-9.2), 14 back toward the stage.
		Vector3 moveTarget = stageAnchor.position + faceDir * moveFromStage;
		moveTarget.y = 1.2f;
		Vector3 moveSource = moveTarget - faceDir * moveArriveStage;
		movePath.AddPathClip(MovePath.PathClipType.MoveLine, moveTarget, moveSource, stageYAngle + 180f, 20f, false, 2, false);

		//从舞台到桌子
		moveTarget = stageAnchor.position + faceDir * 7f;
		moveTarget.y = 1.5f;
		faceDir = GetAnchorRotateDir(stageYAngle + 90f);
		moveTarget = moveTarget + faceDir * 2f;
		moveSource = moveTarget - faceDir * 4f;
		movePath.AddPathClip(MovePath.PathClipType.MoveLineRotate, moveTarget, moveSource, stageYAngle + 180f, 10f, true, 3, false);

		//旋转2圈绕主桌
		AnchorObject mainTableAnchor = GetAreaAnchor(WeddingAreaType.MainTable);
		// Circles the main table's current member anchor at height 1, with the target 2 along the
		// forward axis. The sign of that offset flips between the hall layout and the default.
		moveSource = mainTableAnchor.position;
		moveSource.y = 1f;
		if(bHallLayout){
			moveTarget = moveSource + Vector3.forward * 2f;
		}else{
			moveTarget = moveSource - Vector3.forward * 2f;
		}
		movePath.AddPathClip(MovePath.PathClipType.MoveCircle, moveTarget, moveSource, 0f, 20f, false, 4, false);

		//旋转2圈绕客桌
		AnchorObject guestTableAnchor = GetAreaAnchor(WeddingAreaType.GuestTable);
		moveSource = guestTableAnchor.position;
		moveSource.y = 1f;
		if(bHallLayout){
			moveTarget = moveSource - Vector3.forward * 2f;
		}else{
			moveTarget = moveSource + Vector3.forward * 2f;
		}
		movePath.AddPathClip(MovePath.PathClipType.MoveCircle, moveTarget, moveSource, 0f, 20f, false, 5, false);

		//绕迎宾台走半圈
		AnchorObject welcomeAnchor = GetAreaAnchor(WeddingAreaType.Welcome);
		stageYAngle = welcomeAnchor.rotation.y;
		faceDir = GetAnchorRotateDir(stageYAngle);
		
		// In the hall layout the target goes up to 5 from a point 1 in front of the welcome
		// anchor, cut short at the region wall. Otherwise it is a fixed 6.6 in front.
		if(bHallLayout){
			moveTarget = GetTargetPointInRegion(welcomeAnchor.position + faceDir, faceDir, 5f);
			moveTarget.y = 1.2f;
		}else{
			moveTarget = welcomeAnchor.position + faceDir * 6.6f;
			moveTarget.y = 1.5f;
		}
		
		faceDir = GetAnchorRotateDir(stageYAngle + 90f);
		moveTarget = moveTarget + faceDir * 2f;
		moveSource = moveTarget - faceDir * 2f;
		movePath.AddPathClip(MovePath.PathClipType.MoveLine, moveTarget, moveSource, stageYAngle + 180f, 10f, false, 6, false);

		//绕签到台走半圈
		AnchorObject signAnchor = GetAreaAnchor(WeddingAreaType.Sign);
		stageYAngle = signAnchor.rotation.y;
		faceDir = GetAnchorRotateDir(stageYAngle);
		if(bHallLayout){
			// Same region-clipped target as the welcome clip, with 6.8 as the fixed default.
			moveTarget = GetTargetPointInRegion(signAnchor.position + faceDir, faceDir, 5f);
			moveTarget.y = 1.2f;
		}else{
			moveTarget = signAnchor.position + faceDir * 6.8f;
			moveTarget.y = 1.5f;
		}
		
		faceDir = GetAnchorRotateDir(stageYAngle + 90f);
		// Unlike the welcome clip, this one moves 2 to the opposite side and takes the source 4
		// back the other way.
		moveTarget = moveTarget - faceDir * 2f;
		moveSource = moveTarget + faceDir * 4f;
		movePath.AddPathClip(MovePath.PathClipType.MoveLineRotate, moveTarget, moveSource, stageYAngle + 180f, 10f, false, 7, false);

		//绕甜品台走半圈
		AnchorObject foodAnchor = GetAreaAnchor(WeddingAreaType.Food);
		stageYAngle = foodAnchor.rotation.y;
		faceDir = GetAnchorRotateDir(stageYAngle);
		if(bHallLayout){
			// Same region-clipped target as the sign clip, with 6.8 as the fixed default.
			moveTarget = GetTargetPointInRegion(foodAnchor.position + faceDir, faceDir, 5f);
			moveTarget.y = 1.2f;
		}else{
			moveTarget = foodAnchor.position + faceDir * 6.8f;
			moveTarget.y = 1.5f;
		}
		
		faceDir = GetAnchorRotateDir(stageYAngle + 90f);
		moveTarget = moveTarget + faceDir * 2f;
		moveSource = moveTarget - faceDir * 4f;
		movePath.AddPathClip(MovePath.PathClipType.MoveLineRotate, moveTarget, moveSource, stageYAngle + 180f, 10f, true, 8, false);
	}
	
	/// <summary>
	/// Walks up to moveDist along moveDir. If the region containing the start point has an edge
	/// crossing that segment, it stops at 80% of the way to the first crossing found. Example:
	/// start x 0, distance 5, edge at x 3 gives x 2.4.
	/// </summary>
	private Vector3 GetTargetPointInRegion(Vector3 startPos, Vector3 moveDir, float moveDist)
	{
		Vector3 movePoint = startPos + moveDir * moveDist;
		Vector2 moveSrc = new Vector2(startPos.x, startPos.z);
		Vector2 moveDst = new Vector2(moveDir.x, moveDir.z);
		Vector2 moveNow = moveSrc + moveDst * moveDist;
		// Points are multiplied by 1000 into region units. The region lookup subtracts the hall
		// root, while each edge point gets the root added, so the intersection stays in absolute
		// coordinates.
		moveSrc *= 1000f;
		moveNow *= 1000f;
		//起点是当前坐标
		FenvoVan.CRRegion region = FenvoVan.CloseRegionManager.Instance.GetRegionIncludePoint(moveSrc - new Vector2(m_hallRootPosition.x, m_hallRootPosition.z) * 1e3f);
		if(region != null){
			Vector2 rootPos = new Vector2(m_hallRootPosition.x, m_hallRootPosition.z);
			rootPos *= 1e3f;
			for(int i=0; i<region.withPoints.Count; i++){
				FenvoVan.CRPoint _this = region.withPoints[i];
				FenvoVan.CRPoint _next = (i<region.withPoints.Count-1) ? region.withPoints[i+1] : region.withPoints[0];
				int ret = FenvoVan.CRUtility.LineIntersection(moveSrc, moveNow, _this.point + rootPos, _next.point + rootPos);
				if(ret == 1){
					Vector2 intersection = FenvoVan.CRUtility.GetLastIntersection();
					intersection = moveSrc + (intersection - moveSrc) * 0.8f;
					movePoint.x = intersection.x * 1e-3f;
					movePoint.z = intersection.y * 1e-3f;
					break;
				}
			}
		}
		// Without a region or a crossing, the full-distance point is returned. Its y always comes
		// from startPos.
		return movePoint;
	}
	
	//根据Rotate.y获取延伸方向
	private Vector3 GetAnchorRotateDir(float rotateYAngle)
	{
		// Maps an angle to one of four axis directions. Example: 30 gives (0,0,1), 90 gives
		// (1,0,0), 200 gives (0,0,-1) and 270 gives (-1,0,0).
		rotateYAngle = rotateYAngle < 0f ? rotateYAngle + 360f : rotateYAngle > 360f ? rotateYAngle - 360f : rotateYAngle;
		Vector3 dir = Vector3.zero;
		if(rotateYAngle <= 45f || rotateYAngle >= 315f){
			dir.z = 1f;
		}else if (rotateYAngle < 135f){ 
			dir.x = 1f;
		}else if (rotateYAngle < 225f){
			dir.z = -1f;
		}else if (rotateYAngle < 315f){
			dir.x = -1f;
		}
		return dir;
	}
	
	//根据区域类型获取锚点
	private AnchorObject GetAreaAnchor(WeddingAreaType areaType)
	{
		// Returns null when no area has the type; for table types it returns the current member's
		// anchor.
		AnchorObject anchor = null;
		for(int i=0; i<m_AreaList.Count; i++){
			WeddingArea area = m_AreaList[i];
			if(area.AreaType == areaType){
				if(area.AreaType == WeddingAreaType.MainTable || 
					area.AreaType == WeddingAreaType.GuestTable)
				{
					//是桌子区域的当前区域是其下的成员区域
					WeddingAreaTableGroup tableGroup = area as WeddingAreaTableGroup;
					anchor = tableGroup.WorkingArea.areaAnchor;
				}else{
					anchor = area.areaAnchor;
				}
				break;
			}
		}
		return anchor;
	}
	
	//获取物件的上一级区域
	public static WeddingArea GetThingArea(ThingObject to)
	{
		// Climbs ParentThing links until it reaches an Area-typed object, which can be the
		// argument itself. Returns null if the chain ends without one.
		WeddingArea area = null;
		while(to != null && area == null){
			if(to.ObjectType == ThingObjectType.Area){
				area = to as WeddingArea;
			}else{
				to = to.ParentThing;
			}
		}
		return area;
	}
}

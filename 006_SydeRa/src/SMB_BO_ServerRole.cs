using System;
    using System.Collections.Generic;
    using System.Text;
    using ServerStart;
using DB.Common;
using DB.BU;
using IxnoFen;
using System.Data;
using System.IO;
using Newtonsoft.Json;

namespace SydeRa
{
    public class SMB_BO_ServerRole
    {
        public static string GetPlanName(string accountid, string type)
        {
            try
            {
                HtUserMod userothermod = UserCatch.Instance.GetUser();
                DataSet ds = T_CampaignKeyWord.GetCampaignRealidandAname(accountid);
                if (type == "1")
                {
                    int ver = ServerRolever();

                    if (ver == 1)
                    {
                        if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                        {
                            return COM_App_Class.GetJsonByDataset(ds);
                        }
                        else
                        {
                            return "{\"result\":\"-5\",\"msg\":\"本地没有有效数据，请先同步数据\"}";
                        }
                    }
                    else if (ver == 0)
                    {
                        return "{\"result\":\"-7\",\"msg\":\"版本不一致，请升级在重试\"}";
                    }
                    else if (ver == -1)
                    {
                        return "{\"result\":\"-8\",\"msg\":\"网络不稳请重试\"}";
                    }
                    else
                    {
                        return "{\"result\":\"-9\",\"msg\":\"异常信息\"}";
                    }
                }
                else if (type == "0")
                {
                    DataSet dstmp = T_Account.GetAccountInfo(accountid);
                    string Userid = DESencrypt.Encrypt_DES(userothermod.AlrenoType == "1" ? userothermod.Userid : userothermod.BigUserid);
                    string AccountName = DESencrypt.Encrypt_DES(dstmp.Tables[0].Rows[0]["username"].ToString());
                    string str = "{\"ver\":\"" + "" + "\",\"userid\":\"" + Userid + "\",\"accountname\":\"" + AccountName + "\",\"planList\":[{\"planid\":\"" + "\"}],\"type\":\"0\",\"token\":\"" + Userid + AccountName + "\" ,\"searchengineid\":\"" + dstmp.Tables[0].Rows[0]["searchengineid"].ToString() + "\"}";
                    string jsonstr = DownLoadRolePlanID(str);
                    if (jsonstr == "-1")
                    {
                        return "{\"result\":\"-1\",\"msg\":\"网络连接失败，请重试\"}";
                    }
                    else if (jsonstr == "-2")
                    {
                        return "{\"result\":\"-2\",\"msg\":\"异常信息，请重试\"}";
                    }
                    else
                    {
                        if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                        {
                            JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
                            IxnoFen.RoleServerResult jsonreadmod = (IxnoFen.RoleServerResult)new JsonSerializer().Deserialize(reader, typeof(IxnoFen.RoleServerResult));
                            if (jsonreadmod.Result == "1")
                            {
                                if (jsonreadmod.DataList.Count > 0)
                                {
                                    string strplanid = "";
                                    for (int i = 0; i < jsonreadmod.DataList.Count; i++)
                                    {
                                        strplanid += jsonreadmod.DataList[i].planid + ",";
                                    }

                                    strplanid = strplanid.Trim(',');

                                    DataSet dsplan = T_CampaignKeyWord.GetCampaignRealidandAname(accountid, strplanid);
                                    return COM_App_Class.GetJsonByDataset(dsplan);
                                }
                                else
                                {
                                    return "{\"result\":\"-4\",\"msg\":\"无备份数据，请先将规则保存到云服务\"}";
                                }
                            }
                            else
                            {
                                return "{\"result\":\"-3\",\"msg\":\"获取信息失败，请重试\"}";
                            }
                        }
                        else
                        {
                            return "{\"result\":\"-5\",\"msg\":\"本地没有有效数据，请先同步数据\"}";
                        }
                    }

                }
                else
                {
                    return "{\"result\":\"-6\",\"msg\":\"未获取到信息，刷新重试\"}";
                }
            }
            catch (System.Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return "{\"result\":\"-6\",\"msg\":\"异常信息，请重试\"}";
            }
        }

        public static string GoToServerRole(string jsonstr)
        {
            UserCatch.Instance.RoleState = "运行中，请稍后...";
            HtUserMod userothermod = UserCatch.Instance.GetUser();
            JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
            SMB_BDO_ServerRole modResquest = (SMB_BDO_ServerRole)new JsonSerializer().Deserialize(reader, typeof(SMB_BDO_ServerRole));
            DataSet dstmp = T_Account.GetAccountInfo(modResquest.accountid);
            modResquest.UserID = DESencrypt.Encrypt_DES(userothermod.AlrenoType == "1" ? userothermod.Userid : userothermod.BigUserid);
            modResquest.AccountName = DESencrypt.Encrypt_DES(dstmp.Tables[0].Rows[0]["username"].ToString());
            modResquest.searchengineid = dstmp.Tables[0].Rows[0]["searchengineid"].ToString();
            if (modResquest.RoleType == "0")//从服务器上还原上传到本地服务器
            {
                return DownloadServerRole(modResquest);
            }
            else if (modResquest.RoleType == "1")//上传本地账户备份到服务器
            {
                return UploadServerRole(modResquest);
            }
            else
            {
                UserCatch.Instance.RoleState = "类型错误，请重试";
                return null;
            }

        }
        /// <summary>
        /// 上传云服务规则方法
        /// </summary>
        /// <param name="modResquest"></param>
        /// <returns></returns>
        private static string UploadServerRole(SMB_BDO_ServerRole modResquest)
        {
            UserCatch.Instance.RoleState = "运行中，请稍后...";
            //获取当前软件版本
            int ver = ServerRolever();

            DataSet dsuse = T_CampaignKeyWord.GetRoleGoal();
            if (ver == 1)
            {
                StringBuilder sb = new StringBuilder();
                if (modResquest.Type == "0")//账户备份
                {
                    DataSet dstmp = T_CampaignKeyWord.GetPlanRoleByAccount(modResquest.accountid);
                    if (dstmp != null && dstmp.Tables != null && dstmp.Tables.Count > 1 && dstmp.Tables[0].Rows.Count > 0)
                    {
                        sb.Append("{\"ver\":\"" + GetLocalVer() + "\",\"userid\":\"" + modResquest.UserID + "\",\"accountname\":\"" + modResquest.AccountName + "\",\"planList\":[");

                        //处理Role文件
                        string strplanid = "";
                        for (int i = 0; i < dstmp.Tables[0].Rows.Count; i++)
                        {
                            string roleName = "role" + dstmp.Tables[0].Rows[i]["planid"];
                            string roleARName = "rolerar" + dstmp.Tables[0].Rows[i]["planid"];
                            DataRow[] drs = dstmp.Tables[1].Select("planid=" + dstmp.Tables[0].Rows[i]["planid"]);
                            if (drs.Length > 0)
                            {
                                sb.Append("{\"planid\":\"" + dstmp.Tables[0].Rows[i]["planid"] + "\",\"planrole\":\"");
                            }
                            for (int j = 0; j < drs.Length; j++)
                            {
                                if (j < drs.Length - 1)
                                {

                                    LogInfo.WRoleServer(drs[j]["json"].ToString() + ",", roleName);
                                }
                                else
                                {
                                    LogInfo.WRoleServer(drs[j]["json"].ToString(), roleName);
                                }
                            }
                            if (drs.Length > 0)
                            {
                                string[] fileEntry = new string[] { roleName };
                                YaSuo.ZipFileMain(fileEntry, roleARName, 9);

                                //2、计数规则byte
                                string filebyte = LogInfo.filebyte(roleARName);
                                sb.Append(filebyte);
                                if (i < dstmp.Tables[0].Rows.Count - 1)
                                {
                                    sb.Append("\"},");
                                }
                                else
                                {
                                    sb.Append("\"}");
                                }
                                LogInfo.DeleteFile(roleName);
                                LogInfo.DeleteFile(roleARName);
                            }
                        }
                        sb.Append("],\"type\":\"" + modResquest.Type + "\",\"token\":\"" + modResquest.UserID + modResquest.AccountName + "\" ,\"searchengineid\":\"" + modResquest.searchengineid + "\"}");
                    }
                    else
                    {
                        if (dstmp != null && dstmp.Tables != null && dstmp.Tables.Count > 0)
                        {
                            UserCatch.Instance.RoleState = "暂无规则数据需要备份";
                            return "{\"result\":\"-1\",\"msg\":\"暂无规则数据需要备份\"}";
                        }
                        else
                        {
                            UserCatch.Instance.RoleState = "获取数据有误，请重试";
                            return "{\"result\":\"-1\",\"msg\":\"获取数据有误，请重试\"}";
                        }
                    }
                }
                else if (modResquest.Type == "1")
                {
                    if (modResquest.PlanList.Count > 0)
                    {
                        string strplanid = "";
                        for (int i = 0; i < modResquest.PlanList.Count; i++)
                        {
                            strplanid += modResquest.PlanList[i].planid + ",";
                        }

                        strplanid = strplanid.Trim(',');

                        DataSet dstmp = T_CampaignKeyWord.GetPlanRoleByPlan(modResquest.accountid, strplanid);
                        if (dstmp.Tables[0].Rows.Count > 0)
                        {
                            sb.Append("{\"ver\":\"" + GetLocalVer() + "\",\"userid\":\"" + modResquest.UserID + "\",\"accountname\":\"" + modResquest.AccountName + "\",\"planList\":[");

                            //处理Role文件
                            strplanid = "";
                            for (int i = 0; i < modResquest.PlanList.Count; i++)
                            {
                                string roleName = "role" + modResquest.PlanList[i].planid;
                                string roleARName = "rolerar" + modResquest.PlanList[i].planid;
                                DataRow[] drs = dstmp.Tables[0].Select("planid=" + modResquest.PlanList[i].planid);
                                if (drs.Length > 0)
                                {
                                    sb.Append("{\"planid\":\"" + modResquest.PlanList[i].planid + "\",\"planrole\":\"");
                                }
                                else
                                {
                                    sb.Append("{\"planid\":\"" + modResquest.PlanList[i].planid + "\",\"planrole\":\"\"}");
                                }
                                for (int j = 0; j < drs.Length; j++)
                                {
                                    if (j < drs.Length - 1)
                                    {
                                        LogInfo.WRoleServer(drs[j]["json"].ToString() + ",", roleName);
                                    }
                                    else
                                    {
                                        LogInfo.WRoleServer(drs[j]["json"].ToString(), roleName);
                                    }
                                }
                                if (drs.Length > 0)
                                {
                                    string[] fileEntry = new string[] { roleName };
                                    YaSuo.ZipFileMain(fileEntry, roleARName, 9);

                                    //2、计数规则byte
                                    string filebyte = LogInfo.filebyte(roleARName);
                                    sb.Append(filebyte);
                                    if (i < modResquest.PlanList.Count - 1)
                                    {
                                        sb.Append("\"},");
                                    }
                                    else
                                    {
                                        sb.Append("\"}");
                                    }
                                    LogInfo.DeleteFile(roleName);
                                    LogInfo.DeleteFile(roleARName);
                                }
                                else
                                {
                                    if (i < modResquest.PlanList.Count - 1)
                                    {
                                        sb.Append(",");
                                    }
                                }
                            }
                            sb.Append("],\"type\":\"" + modResquest.Type + "\",\"token\":\"" + modResquest.UserID + modResquest.AccountName + "\" ,\"searchengineid\":\"" + modResquest.searchengineid + "\"}");
                        }
                        else
                        {
                            //没有规则
                            strplanid = "";
                            for (int i = 0; i < modResquest.PlanList.Count; i++)
                            {
                                strplanid += "{\"planid\":\"" + modResquest.PlanList[i].planid + "\",\"planrole\":\"\"},";
                            }

                            strplanid = strplanid.Trim(',');

                            sb.Append("{\"ver\":\"" + GetLocalVer() + "\",\"userid\":\"" + modResquest.UserID + "\",\"accountname\":\"" + modResquest.AccountName + "\",\"planList\":[" + strplanid + "],\"type\":\"" + modResquest.Type + "\",\"token\":\"" + modResquest.UserID + modResquest.AccountName + "\" ,\"searchengineid\":\"" + modResquest.searchengineid + "\"}");
                        }
                    }
                    else
                    {
                        UserCatch.Instance.RoleState = "获取数据有误，请重试";
                        return "{\"result\":\"-1\",\"msg\":\"获取数据有误，请重试\"}";
                    }
                }
                //上传到服务器
                if (UpLoadRole(sb.ToString()) == "1")
                {
                    UserCatch.Instance.RoleState = "上传到云规则成功";
                    return "{\"result\":\"1\",\"msg\":\"上传到云规则成功\"}";
                }
            }
            else
            {
                if (ver == 0)
                {
                    UserCatch.Instance.RoleState = "版本不一致，请升级在重试";
                    return "{\"result\":\"-7\",\"msg\":\"版本不一致，请升级在重试\"}";
                }
                else if (ver == -1)
                {
                    UserCatch.Instance.RoleState = "网络不稳请重试";
                    return "{\"result\":\"-8\",\"msg\":\"网络不稳请重试\"}";
                }
                else
                {
                    UserCatch.Instance.RoleState = "异常信息";
                    return "{\"result\":\"-9\",\"msg\":\"异常信息\"}";
                }
            }

            UserCatch.Instance.RoleState = "获取数据有误，刷新重试";
            return "{\"result\":\"0\",\"msg\":\"获取数据有误，刷新重试\"}";
        }

        /// <summary>
        /// 下载云服务规则方法
        /// </summary>
        /// <param name="modResquest"></param>
        /// <returns></returns>
        private static string DownloadServerRole(SMB_BDO_ServerRole modResquest)
        {
            string strjson = "";
            //构造规则
            if (modResquest.Type == "0")//下载账户全部规则
            {
                strjson = "{\"ver\":\"" + GetLocalVer() + "\",\"userid\":\"" + modResquest.UserID + "\",\"accountname\":\"" + modResquest.AccountName + "\",\"planList\":[],\"type\":\"" + modResquest.Type + "\",\"token\":\"" + modResquest.UserID + modResquest.AccountName + "\" ,\"searchengineid\":\"" + modResquest.searchengineid + "\"}";
            }
            else if (modResquest.Type == "1")//下载账户部分规则
            {
                string strplanid = "";
                for (int i = 0; i < modResquest.PlanList.Count; i++)
                {
                    strplanid += "{\"planid\":\"" + modResquest.PlanList[i].planid + "\"},";
                }

                strplanid = strplanid.Trim(',');

                strjson = "{\"ver\":\"" + GetLocalVer() + "\",\"userid\":\"" + modResquest.UserID + "\",\"accountname\":\"" + modResquest.AccountName + "\",\"planList\":[" + strplanid + "],\"type\":\"" + modResquest.Type + "\",\"token\":\"" + modResquest.UserID + modResquest.AccountName + "\" ,\"searchengineid\":\"" + modResquest.searchengineid + "\"}";
            }
            if (strjson != "")
            {
                string jsonstr = DownLoadRole(strjson);
                if (jsonstr == "-1")
                {
                    UserCatch.Instance.RoleState = "网络连接失败，请重试";
                    return "{\"result\":\"-1\",\"msg\":\"网络连接失败，请重试\"}";
                }
                else if (jsonstr == "-2")
                {
                    UserCatch.Instance.RoleState = "异常信息，请重试";
                    return "{\"result\":\"-2\",\"msg\":\"异常信息，请重试\"}";
                }

                JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
                IxnoFen.RoleServerResult jsonreadmod = (IxnoFen.RoleServerResult)new JsonSerializer().Deserialize(reader, typeof(IxnoFen.RoleServerResult));
                if (jsonreadmod.Result == "1")
                {
                    DataSet dsgoal = T_CampaignKeyWord.GetRoleGoal();
                    if (jsonreadmod.DataList.Count > 0)
                    {
                        List<string> strsql = new List<string>();
                        for (int i = 0; i < jsonreadmod.DataList.Count; i++)
                        {
                            //判断账户有计划是否存在
                            DataSet dsplan = T_CampaignKeyWord.GetKeyWordByRealcampaignid(modResquest.accountid, jsonreadmod.DataList[i].planid);
                            if (dsplan.Tables[0].Rows.Count > 0)
                            {
                                byte[] rarbyte = Convert.FromBase64String(jsonreadmod.DataList[i].Rolestr);
                                LogInfo.CreateFile("downserverrole", rarbyte);
                                YaSuo.UnZip("downserverrole", "down_ys_");

                                string result = LogInfo.queLog("down_ys_role" + jsonreadmod.DataList[i].planid).Replace("\\", "");
                                LogInfo.DeleteFile("downserverrole");
                                LogInfo.DeleteFile("down_ys_role" + jsonreadmod.DataList[i].planid);
                                if (result != "")
                                {
                                    JsonReader readerrole = new JsonTextReader(new StringReader("[" + result + "]"));
                                    List<IxnoFen.t_tf_Role> jsonreadmodrole = (List<IxnoFen.t_tf_Role>)new JsonSerializer().Deserialize(readerrole, typeof(List<IxnoFen.t_tf_Role>));
                                    //导数据录入数据库
                                    for (int j = 0; j < jsonreadmodrole.Count; j++)
                                    {
                                        if (jsonreadmodrole[j] != null)
                                        {
                                            DataRow[] dr = dsplan.Tables[0].Select("realid=" + jsonreadmodrole[j].Objrealid);
                                            if (dr.Length > 0)
                                            {
                                                //判断是否存出价排位目标
                                                DataSet newdsgoal;
                                                jsonreadmodrole[j].Rolegoalid = GetRoleGoal(jsonreadmodrole[j].Rolegoalidstr, dsgoal, out newdsgoal);
                                                dsgoal = newdsgoal;
                                                jsonreadmodrole[j].Rolegoalid2 = GetRoleGoal(jsonreadmodrole[j].Rolegoalid2str, dsgoal, out newdsgoal);
                                                dsgoal = newdsgoal;
                                                jsonreadmodrole[j].Rolegoalid3 = GetRoleGoal(jsonreadmodrole[j].Rolegoalid3str, dsgoal, out newdsgoal);
                                                dsgoal = newdsgoal;
                                                jsonreadmodrole[j].Backrolegoalid = GetRoleGoal(jsonreadmodrole[j].Backrolegoalidstr, dsgoal, out newdsgoal);
                                                dsgoal = newdsgoal;
                                                jsonreadmodrole[j].Backrolegoalid2 = GetRoleGoal(jsonreadmodrole[j].Backrolegoalid2str, dsgoal, out newdsgoal);
                                                dsgoal = newdsgoal;
                                                jsonreadmodrole[j].Backrolegoalid3 = GetRoleGoal(jsonreadmodrole[j].Backrolegoalid3str, dsgoal, out newdsgoal);
                                                dsgoal = newdsgoal;

                                                strsql.Add("insert into t_tf_role (lastexectime,Accountid,Objtype,Objrealid,Maxprice,Minprice,State,Cdate,Planid,Unitid,Level,M1,M2,M3,Maxpricemode,Execcnt,Rolegoalid,Rolegoalid2,Rolegoalid3,Rolemode,Rolemode2,Rolemode3,Postype,Postype2,Postype3,Roleoldprice,Machinetype,Setnature,Isforce,Isforce1,Isforce2,Backrolegoalid,Backrolegoalid2,Backrolegoalid3,Backpostype,Backpostype2,Backpostype3,Fixedstartingtime,Backmaxprice,Backminprice,maxprice2,maxprice3,backmaxprice2,backmaxprice3,minprice2,minprice3,backminprice2,backminprice3) values('" + jsonreadmodrole[j].Lastexectime + "'," + modResquest.accountid + "," + jsonreadmodrole[j].Objtype + ",'" + jsonreadmodrole[j].Objrealid + "','" + jsonreadmodrole[j].Maxprice + "','" + jsonreadmodrole[j].Minprice + "','7','" + jsonreadmodrole[j].Cdate + "','" + jsonreadmodrole[j].Planid + "','" + jsonreadmodrole[j].Unitid + "','" + jsonreadmodrole[j].Level + "','" + jsonreadmodrole[j].M1 + "','" + jsonreadmodrole[j].M2 + "','" + jsonreadmodrole[j].M3 + "','" + jsonreadmodrole[j].Maxpricemode + "','" + jsonreadmodrole[j].Execcnt + "','" + jsonreadmodrole[j].Rolegoalid + "','" + jsonreadmodrole[j].Rolegoalid2 + "','" + jsonreadmodrole[j].Rolegoalid3 + "','" + jsonreadmodrole[j].Rolemode + "','" + jsonreadmodrole[j].Rolemode2 + "','" + jsonreadmodrole[j].Rolemode3 + "','" + jsonreadmodrole[j].Postype + "','" + jsonreadmodrole[j].Postype2 + "','" + jsonreadmodrole[j].Postype3 + "','" + jsonreadmodrole[j].Roleoldprice + "','" + jsonreadmodrole[j].Machinetype + "','" + jsonreadmodrole[j].Setnature + "','" + jsonreadmodrole[j].Isforce + "','" + jsonreadmodrole[j].Isforce1 + "','" + jsonreadmodrole[j].Isforce2 + "','" + jsonreadmodrole[j].Backrolegoalid + "','" + jsonreadmodrole[j].Backrolegoalid2 + "','" + jsonreadmodrole[j].Backrolegoalid3 + "','" + jsonreadmodrole[j].Backpostype + "','" + jsonreadmodrole[j].Backpostype2 + "','" + jsonreadmodrole[j].Backpostype3 + "','" + jsonreadmodrole[j].Fixedstartingtime + "','" + jsonreadmodrole[j].Backmaxprice + "','" + jsonreadmodrole[j].Backminprice + "','" + jsonreadmodrole[j].maxprice2 + "','" + jsonreadmodrole[j].maxprice3 + "','" + jsonreadmodrole[j].backmaxprice2 + "','" + jsonreadmodrole[j].backmaxprice3 + "','" + jsonreadmodrole[j].minprice2 + "','" + jsonreadmodrole[j].minprice3 + "','" + jsonreadmodrole[j].backminprice2 + "','" + jsonreadmodrole[j].backminprice3 + "')");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (modResquest.Type == "0")
                        {
                            strsql.Insert(0, "delete from t_tf_role where accountid=" + modResquest.accountid);
                            strsql.Insert(1, "update t_keyword set rolestatus=1,roleid=0 where accountid=" + modResquest.accountid);

                        }
                        else if (modResquest.Type == "1")
                        {
                            for (int i = 0; i < jsonreadmod.DataList.Count; i++)
                            {
                                strsql.Insert(0, "delete from t_tf_role where accountid=" + modResquest.accountid + " and planid=" + jsonreadmod.DataList[i].planid);
                                strsql.Insert(1, "update t_keyword set rolestatus=1,roleid=0 where accountid=" + modResquest.accountid + " and realcampaignid=" + jsonreadmod.DataList[i].planid);
                            }
                        }
                        if (strsql.Count > 0)
                        {
                            bool exeresult = GetDataMySQL.EXECtrance(strsql.ToArray());
                            if (exeresult)
                            {
                                //数据录入完成，设置规则状态为关闭和规则id
                                UserCatch.Instance.RoleState = "恢复完成,规则处于暂停状态，需手动开启";
                                string str = "update   t_keyword    set rolestatus=0 ,roleid=( select id from t_tf_role   where  objrealid= realid )  where accountid=" + modResquest.accountid + " and realid in ( select objrealid from t_tf_role where accountid=" + modResquest.accountid + ")";
                                GetDataMySQL.ExecNoQ(str);

                                return "{\"result\":\"1\",\"msg\":\"恢复完成,规则处于暂停状态，需手动开启\"}";
                            }
                            else
                            {
                                UserCatch.Instance.RoleState = "恢复出现错误，请重试";
                                return "{\"result\":\"-1\",\"msg\":\"恢复出现错误，请重试\"}";
                            }
                        }
                    }
                    else
                    {
                        UserCatch.Instance.RoleState = "您还没有备份过规则，请先备份";
                        return "{\"result\":\"-1\",\"msg\":\"您还没有备份过规则，请先备份\"}";
                    }
                }
                else
                {
                    UserCatch.Instance.RoleState = jsonreadmod.Msg;
                    return "{\"result\":\"-1\",\"msg\":\"" + jsonreadmod.Msg + "\"}";
                }
            }
            UserCatch.Instance.RoleState = "获取数据有误，刷新重试";
            return "{\"result\":\"0\",\"msg\":\"获取数据有误，刷新重试\"}";
        }

        private static string UpLoadRole(string str)
        {
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                DB.alrenoService._do d = new DB.alrenoService._do();
                d.Timeout = 60 * 60 * 1000;
                return d.UpLoadRole(str);
            }
            catch (System.Net.WebException w)
            {
                LogInfo.WLlog(w.ToString());
                return "-1";
            }
            catch (System.Exception e)
            {
                LogInfo.WLlog(e.ToString());
                return "-2";
            }
        }

        private static string DownLoadRole(string str)
        {
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                DB.alrenoService._do d = new DB.alrenoService._do();
                d.Timeout = 60 * 60 * 1000;
                return d.DownLoadRole(str);
            }
            catch (System.Net.WebException w)
            {
                LogInfo.WLlog(w.ToString());
                return "-1";
            }
            catch (System.Exception e)
            {
                LogInfo.WLlog(e.ToString());
                return "-2";
            }
        }

        private static string DownLoadRolePlanID(string str)
        {
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                DB.alrenoService._do d = new DB.alrenoService._do();
                d.Timeout = 60 * 60 * 1000;
                return d.DownLoadRolePlanID(str);
            }
            catch (System.Net.WebException w)
            {
                LogInfo.WLlog(w.ToString());
                return "-1";
            }
            catch (System.Exception e)
            {
                LogInfo.WLlog(e.ToString());
                return "-2";
            }
        }

        private static int ServerRolever()
        {
            try
            {
                System.Net.ServicePointManager.Expect100Continue = false;
                DB.alrenoService._do d = new DB.alrenoService._do();
                if (GetLocalVer() >= int.Parse(d.ServerRolever()))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }


            }
            catch (System.Net.WebException w)
            {
                LogInfo.WLlog(w.ToString());
                return -1;
            }
            catch (System.Exception e)
            {
                LogInfo.WLlog(e.ToString());
                return -2;
            }
        }

        /// <summary>
        /// 获取本地版本，比对云端规则版本
        /// </summary>
        /// <returns></returns>
        private static int GetLocalVer()
        {
            return 0;

        }

        public static string GetRoleGoal(string goal, DataSet dsgoal, out DataSet newdsgoal)
        {
            goal = goal.Trim();

            if (goal == "")
            {
                newdsgoal = dsgoal;
                return "0";
            }
            else if (goal == "0")
            {
                newdsgoal = dsgoal;
                return "100";
            }
            else
            {
                newdsgoal = new DataSet();
                DataRow[] dr = dsgoal.Tables[0].Select("goal='" + goal + "'");
                if (dr.Length > 0)
                {
                    newdsgoal = dsgoal;
                    return dr[0]["id"].ToString();
                }
                else
                {
                    //先添加目标
                    if (T_CampaignKeyWord.InsertRoleGoal("竞价排名" + goal + "位", goal))
                    {
                        //给出相应的目标
                        DataSet dstmp = T_CampaignKeyWord.GetRoleGoal();
                        DataRow[] dr2 = dstmp.Tables[0].Select("goal='" + goal + "'");
                        newdsgoal = dstmp;
                        if (dr2.Length > 0)
                        {
                            return dr2[0]["id"].ToString();
                        }
                        else
                        {
                            return "-1";
                        }
                    }
                    else
                    {
                        newdsgoal = T_CampaignKeyWord.GetRoleGoal();
                        return "-1";
                    }
                }
            }
        }
        /// <summary>
        /// 设置规则方法
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static string SetRole(t_tf_Role role)
        {
            DataSet dsuse = T_CampaignKeyWord.GetRoleGoal();

            if (role.IsGoJi == "0")
            {
                role.Rolemode2 = role.Rolemode;
                role.Rolemode3 = role.Rolemode;
                //转换出价目标
                if (role.Postype != "11" && role.Postype != "12" && role.Rolegoalid != "100")
                {
                    role.M1 = "";
                    role.M2 = "";
                    role.M3 = "";
                    string[] rolegoarr = role.Rolegoalidstr.Split('-');
                    if (rolegoarr[0] == rolegoarr[1])
                    {
                        role.Rolegoalid = GetRoleGoal(rolegoarr[0], dsuse, out dsuse);
                    }
                    else
                    {
                        role.Rolegoalid = GetRoleGoal(role.Rolegoalidstr, dsuse, out dsuse);
                    }
                    role.Rolegoalid2 = role.Rolegoalid;
                    role.Rolegoalid3 = role.Rolegoalid;
                    if (role.Backpostype != "404" && role.Postype != "405")
                    {
                        string[] rolegoaarr = role.Backrolegoalidstr.Split('-');
                        if (rolegoaarr[0] == rolegoaarr[1])
                        {
                            role.Backrolegoalid = GetRoleGoal(rolegoaarr[0], dsuse, out dsuse);
                        }
                        else
                        {
                            role.Backrolegoalid = GetRoleGoal(role.Backrolegoalidstr, dsuse, out dsuse);
                        }
                        role.Backrolegoalid2 = role.Backrolegoalid;
                        role.Backrolegoalid3 = role.Backrolegoalid;
                    }
                    else
                    {
                        role.Backpostype = "404";
                        role.Backpostype2 = "404";
                        role.Backpostype3 = "404";
                        role.Backrolegoalid = "0";
                        role.Backrolegoalid2 = role.Backrolegoalid;
                        role.Backrolegoalid3 = role.Backrolegoalid;
                        role.Backmaxprice = "0";
                        role.Backminprice = "0";
                        role.backmaxprice2 = "0";
                        role.backminprice2 = "0";
                        role.backmaxprice3 = "0";
                        role.backminprice3 = "0";
                    }
                }
                else
                {
                    if (role.Rolegoalid != "100")
                    {
                        role.Rolegoalid = role.Postype;
                        if (role.Postype == "11")
                        {
                            role.Postype = "100";
                            role.Postype2 = role.Postype;
                            role.Postype3 = role.Postype;
                        }
                        else if (role.Postype == "12")
                        {
                            role.Postype = "101";
                            role.Postype2 = role.Postype;
                            role.Postype3 = role.Postype;
                        }
                        role.Rolemode = "0";
                        role.Rolemode2 = "0";
                        role.Rolemode3 = "0";
                    }
                    else
                    {
                        role.M1 = "";
                        role.M2 = "";
                        role.M3 = "";
                    }

                    role.Rolegoalid2 = role.Rolegoalid;
                    role.Rolegoalid3 = role.Rolegoalid;
                    role.Backrolegoalid = "0";
                    role.Backrolegoalid2 = role.Backrolegoalid;
                    role.Backrolegoalid3 = role.Backrolegoalid;
                    role.Backpostype = "404";
                    role.Backpostype2 = "404";
                    role.Backpostype3 = "404";
                    role.Backmaxprice = "0";
                    role.Backminprice = "0";
                    role.backmaxprice2 = "0";
                    role.backminprice2 = "0";
                    role.backmaxprice3 = "0";
                    role.backminprice3 = "0";
                }

            }
            else
            {
                //转换出价目标
                if (role.Postype != "11" && role.Postype != "12" && role.Rolegoalid != "100" && role.Postype != "404")
                {
                    role.M1 = "";
                    string[] rolegoarr = role.Rolegoalidstr.Split('-');
                    if (rolegoarr[0] == rolegoarr[1])
                    {
                        role.Rolegoalid = GetRoleGoal(rolegoarr[0], dsuse, out dsuse);
                    }
                    else
                    {
                        role.Rolegoalid = GetRoleGoal(role.Rolegoalidstr, dsuse, out dsuse);
                    }
                    if (role.Backpostype != "404" && role.Postype != "405")
                    {
                        string[] rolegoaarr = role.Backrolegoalidstr.Split('-');
                        if (rolegoaarr[0] == rolegoaarr[1])
                        {
                            role.Backrolegoalid = GetRoleGoal(rolegoaarr[0], dsuse, out dsuse);
                        }
                        else
                        {
                            role.Backrolegoalid = GetRoleGoal(role.Backrolegoalidstr, dsuse, out dsuse);
                        }
                    }
                    else
                    {
                        role.Backpostype = "404";
                        role.Backrolegoalid = "0";
                        role.Backmaxprice = "0";
                        role.Backminprice = "0";
                    }
                }
                else
                {
                    if (role.Rolegoalid != "100")
                    {
                        if (role.Postype != "404")
                        {
                            role.Rolegoalid = role.Postype;


                            if (role.Postype == "11")
                            {
                                role.Postype = "100";
                            }
                            else if (role.Postype == "12")
                            {
                                role.Postype = "101";
                            }
                        }
                        else
                        {
                            role.M1 = "";
                            role.Rolegoalid = "0";
                        }
                        role.Rolemode = "0";
                    }
                    else
                    {
                        role.M1 = "";
                    }

                    role.Backpostype = "404";
                    role.Backmaxprice = "0";
                    role.Backminprice = "0";
                    role.Backrolegoalid = "0";
                }

                if (role.Postype2 != "11" && role.Postype2 != "12" && role.Rolegoalid2 != "100" && role.Postype2 != "404")
                {
                    role.M2 = "";
                    string[] rolegoarr = role.Rolegoalid2str.Split('-');
                    if (rolegoarr[0] == rolegoarr[1])
                    {
                        role.Rolegoalid2 = GetRoleGoal(rolegoarr[0], dsuse, out dsuse);
                    }
                    else
                    {
                        role.Rolegoalid2 = GetRoleGoal(role.Rolegoalid2str, dsuse, out dsuse);
                    }
                    if (role.Backpostype2 != "404" && role.Postype2 != "405")
                    {
                        string[] rolegoaarr = role.Backrolegoalid2str.Split('-');
                        if (rolegoaarr[0] == rolegoaarr[1])
                        {
                            role.Backrolegoalid2 = GetRoleGoal(rolegoaarr[0], dsuse, out dsuse);
                        }
                        else
                        {
                            role.Backrolegoalid2 = GetRoleGoal(role.Backrolegoalid2str, dsuse, out dsuse);
                        }
                    }
                    else
                    {
                        role.Backpostype2 = "404";
                        role.Backrolegoalid2 = "0";
                        role.backmaxprice2 = "0";
                        role.backminprice2 = "0";
                    }
                }
                else
                {
                    if (role.Rolegoalid2 != "100")
                    {
                        if (role.Postype2 != "404")
                        {
                            role.Rolegoalid2 = role.Postype2;


                            if (role.Postype2 == "11")
                            {
                                role.Postype2 = "100";
                            }
                            else if (role.Postype2 == "12")
                            {
                                role.Postype2 = "101";
                            }
                        }
                        else
                        {
                            role.Rolegoalid2 = "0";
                            role.M2 = "";
                        }
                        role.Rolemode2 = "0";
                    }
                    else
                    {
                        role.M2 = "";
                    }

                    role.backmaxprice2 = "0";
                    role.backminprice2 = "0";
                    role.Backpostype2 = "404";
                    role.Backrolegoalid2 = "0";
                }

                if (role.Postype3 != "11" && role.Postype3 != "12" && role.Rolegoalid3 != "100" && role.Postype3 != "404")
                {
                    role.M3 = "";
                    string[] rolegoarr = role.Rolegoalid3str.Split('-');
                    if (rolegoarr[0] == rolegoarr[1])
                    {
                        role.Rolegoalid3 = GetRoleGoal(rolegoarr[0], dsuse, out dsuse);
                    }
                    else
                    {
                        role.Rolegoalid3 = GetRoleGoal(role.Rolegoalid3str, dsuse, out dsuse);
                    }
                    if (role.Backpostype3 != "404" && role.Postype3 != "405")
                    {
                        string[] rolegoaarr = role.Backrolegoalid3str.Split('-');
                        if (rolegoaarr[0] == rolegoaarr[1])
                        {
                            role.Backrolegoalid3 = GetRoleGoal(rolegoaarr[0], dsuse, out dsuse);
                        }
                        else
                        {
                            role.Backrolegoalid3 = GetRoleGoal(role.Backrolegoalid3str, dsuse, out dsuse);
                        }
                    }
                    else
                    {
                        role.Backpostype3 = "404";
                        role.Backrolegoalid3 = "0";
                        role.backmaxprice3 = "0";
                        role.backminprice3 = "0";
                    }
                }
                else
                {
                    if (role.Rolegoalid3 != "100")
                    {
                        if (role.Postype3 != "404")
                        {
                            role.Rolegoalid3 = role.Postype3;


                            if (role.Postype3 == "11")
                            {
                                role.Postype3 = "100";
                            }
                            else if (role.Postype3 == "12")
                            {
                                role.Postype3 = "101";
                            }
                        }
                        else
                        {
                            role.Rolegoalid3 = "0";
                        }
                        role.Rolemode3 = "0";
                    }
                    else
                    {
                        role.M3 = "";
                    }
                    role.Backpostype3 = "404";
                    role.Backrolegoalid3 = "0";
                    role.backmaxprice3 = "0";
                    role.backminprice3 = "0";
                }

            }

            DataSet dsuseids = new DataSet();
            if (role.Source == "0")
            {
                if (role.isall == "1")
                {
                    dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString());
                }
                else
                {
                    role.rolekeylist = role.rolekeylist.Trim(',');
                    dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString() + " where keyid in(" + role.rolekeylist + ")");
                }
            }
            else if (role.Source == "1")
            {
                if (role.isall == "1")
                {
                    dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString());
                }
                else
                {
                    role.rolekeylist = role.rolekeylist.Trim(',');
                    dsuseids = DBkeyword.Get_htdtableid("select * from t_keyword  where realid in(" + role.rolekeylist + ")");
                }
            }
            string rrolekeylist = ",";
            DataSet dsroleupdate = DBkeyword.Get_htdtableid("select ifnull(min(lastexectime),'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "') from t_tf_role");
            System.DateTime mindate = System.DateTime.Parse(dsroleupdate.Tables[0].Rows[0][0].ToString());
            mindate = mindate.AddDays(-1);
            string mindatestr = mindate.ToString("yyyy-MM-dd HH:mm:ss");
            if (dsuseids.Tables[0].Rows.Count > 0)
            {
                if (role.Fixedstartingtime == "" || role.Fixedstartingtime == "0")
                {
                    if (role.Fixedstartingtime == "0")
                    {
                        role.Fixedstartingtime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        role.Fixedstartingtime = System.DateTime.Parse("2099-01-01 01:01:01").ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
                else
                {
                    role.State = "7";
                    //将获取的时间 保存至数据库
                    role.Fixedstartingtime = System.DateTime.Now.Date.ToString("yyyy-MM-dd") + " " + role.Fixedstartingtime + ":00";
                    role.Fixedstartingtime = System.DateTime.Parse(role.Fixedstartingtime).ToString("yyyy-MM-dd HH:mm:ss");
                    //判断时间是否过期
                    if (System.DateTime.Now > System.DateTime.Parse(role.Fixedstartingtime))
                    {
                        role.Fixedstartingtime = System.DateTime.Parse(role.Fixedstartingtime).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }

                List<string> strsql = new List<string>();
                foreach (DataRow dritems in dsuseids.Tables[0].Rows)
                {
                    string keywordid = "0";
                    string planid = "0";
                    string groupid = "0";
                    string state = "-1";
                    if (role.Source == "0")
                    {
                        rrolekeylist += dritems["keyid"] + ",";
                        keywordid = dritems["keyid"].ToString();
                        planid = dritems["planid"].ToString();
                        groupid = dritems["groupid"].ToString();
                        state = dritems["state"].ToString();

                    }
                    else
                    {
                        rrolekeylist += dritems["realid"] + ",";
                        keywordid = dritems["realid"].ToString();
                        planid = dritems["realcampaignid"].ToString();
                        groupid = dritems["realgroupid"].ToString();
                        state = dritems["rolestatus"].ToString();
                    }

                    if (state == "0")
                    {
                        if (role.State == "7")
                        {
                            strsql.Add("update t_tf_role set maxpricemode='" + role.Maxpricemode + "', Execcnt='" + role.Execcnt + "', lastexectime='" + mindatestr + "',postype=" + role.Postype + ",postype2=" + role.Postype2 + ",postype3=" + role.Postype3 + ", Rolegoalid=" + role.Rolegoalid + ",Rolegoalid2=" + role.Rolegoalid2 + ",Rolegoalid3=" + role.Rolegoalid3 + ", m1='" + role.M1 + "',m2='" + role.M2 + "',m3='" + role.M3 + "',rolemode='" + role.Rolemode + "',rolemode2='" + role.Rolemode2 + "',rolemode3='" + role.Rolemode3 + "',isforce='" + role.Isforce + "',isforce1='" + role.Isforce1 + "',isforce2='" + role.Isforce2 + "',setnature='" + role.Setnature + "',maxprice='" + role.Maxprice + "',maxprice2='" + role.maxprice2 + "',maxprice3='" + role.maxprice3 + "' ,minprice='" + role.Minprice + "',minprice2='" + role.minprice2 + "',minprice3='" + role.minprice3 + "',backmaxprice='" + role.Backmaxprice + "',backmaxprice2='" + role.backmaxprice2 + "',backmaxprice3='" + role.backmaxprice3 + "',backminprice='" + role.Backminprice + "',backminprice2='" + role.backminprice2 + "',backminprice3='" + role.backminprice3 + "', fixedstartingtime='" + role.Fixedstartingtime + "',backpostype=" + role.Backpostype + ",backpostype2=" + role.Backpostype2 + ",backpostype3=" + role.Backpostype3 + ",backrolegoalid='" + role.Backrolegoalid + "',backrolegoalid2='" + role.Backrolegoalid2 + "',backrolegoalid3='" + role.Backrolegoalid3 + "',state='" + role.State + "' where accountid=" + role.Accountid + " and objrealid =" + keywordid + "");
                        }
                        else
                        {
                            strsql.Add("update t_tf_role set maxpricemode='" + role.Maxpricemode + "', Execcnt='" + role.Execcnt + "', lastexectime='" + mindatestr + "',postype=" + role.Postype + ",postype2=" + role.Postype2 + ",postype3=" + role.Postype3 + ", Rolegoalid=" + role.Rolegoalid + ",Rolegoalid2=" + role.Rolegoalid2 + ",Rolegoalid3=" + role.Rolegoalid3 + ", m1='" + role.M1 + "',m2='" + role.M2 + "',m3='" + role.M3 + "',rolemode='" + role.Rolemode + "',rolemode2='" + role.Rolemode2 + "',rolemode3='" + role.Rolemode3 + "',isforce='" + role.Isforce + "',isforce1='" + role.Isforce1 + "',isforce2='" + role.Isforce2 + "',setnature='" + role.Setnature + "',maxprice='" + role.Maxprice + "',maxprice2='" + role.maxprice2 + "',maxprice3='" + role.maxprice3 + "' ,minprice='" + role.Minprice + "',minprice2='" + role.minprice2 + "',minprice3='" + role.minprice3 + "',backmaxprice='" + role.Backmaxprice + "',backmaxprice2='" + role.backmaxprice2 + "',backmaxprice3='" + role.backmaxprice3 + "',backminprice='" + role.Backminprice + "',backminprice2='" + role.backminprice2 + "',backminprice3='" + role.backminprice3 + "', fixedstartingtime='" + role.Fixedstartingtime + "',backpostype=" + role.Backpostype + ",backpostype2=" + role.Backpostype2 + ",backpostype3=" + role.Backpostype3 + ",backrolegoalid='" + role.Backrolegoalid + "',backrolegoalid2='" + role.Backrolegoalid2 + "',backrolegoalid3='" + role.Backrolegoalid3 + "',state='" + role.State + "' where accountid=" + role.Accountid + " and objrealid =" + keywordid + " and state!=1 ");
                            strsql.Add("update t_tf_role set maxpricemode='" + role.Maxpricemode + "', Execcnt='" + role.Execcnt + "', lastexectime='" + mindatestr + "',postype=" + role.Postype + ",postype2=" + role.Postype2 + ",postype3=" + role.Postype3 + ", Rolegoalid=" + role.Rolegoalid + ",Rolegoalid2=" + role.Rolegoalid2 + ",Rolegoalid3=" + role.Rolegoalid3 + ", m1='" + role.M1 + "',m2='" + role.M2 + "',m3='" + role.M3 + "',rolemode='" + role.Rolemode + "',rolemode2='" + role.Rolemode2 + "',rolemode3='" + role.Rolemode3 + "',isforce='" + role.Isforce + "',isforce1='" + role.Isforce1 + "',isforce2='" + role.Isforce2 + "',setnature='" + role.Setnature + "',maxprice='" + role.Maxprice + "',maxprice2='" + role.maxprice2 + "',maxprice3='" + role.maxprice3 + "' ,minprice='" + role.Minprice + "',minprice2='" + role.minprice2 + "',minprice3='" + role.minprice3 + "',backmaxprice='" + role.Backmaxprice + "',backmaxprice2='" + role.backmaxprice2 + "',backmaxprice3='" + role.backmaxprice3 + "',backminprice='" + role.Backminprice + "',backminprice2='" + role.backminprice2 + "',backminprice3='" + role.backminprice3 + "', fixedstartingtime='" + role.Fixedstartingtime + "',backpostype=" + role.Backpostype + ",backpostype2=" + role.Backpostype2 + ",backpostype3=" + role.Backpostype3 + ",backrolegoalid='" + role.Backrolegoalid + "',backrolegoalid2='" + role.Backrolegoalid2 + "',backrolegoalid3='" + role.Backrolegoalid3 + "',state='3' where accountid=" + role.Accountid + " and objrealid =" + keywordid + " and state=1 ");
                        }
                    }
                    else
                    {
                        strsql.Add("insert into t_tf_role (lastexectime,Accountid,Objtype,Objrealid,Maxprice,Minprice,State,Cdate,Planid,Unitid,Level,M1,M2,M3,Maxpricemode,Execcnt,Rolegoalid,Rolegoalid2,Rolegoalid3,Rolemode,Rolemode2,Rolemode3,Postype,Postype2,Postype3,Roleoldprice,Machinetype,Setnature,Isforce,Isforce1,Isforce2,Backrolegoalid,Backrolegoalid2,Backrolegoalid3,Backpostype,Backpostype2,Backpostype3,Fixedstartingtime,Backmaxprice,Backminprice,maxprice2,maxprice3,backmaxprice2,backmaxprice3,minprice2,minprice3,backminprice2,backminprice3) values('" + mindatestr + "'," + role.Accountid + ",6," + keywordid + "," + role.Maxprice + "," + role.Minprice + "," + role.State + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'," + planid + "," + groupid + ",2,'" + role.M1 + "','" + role.M2 + "','" + role.M3 + "'," + role.Maxpricemode + "," + role.Execcnt + "," + role.Rolegoalid + "," + role.Rolegoalid2 + "," + role.Rolegoalid3 + "," + role.Rolemode + "," + role.Rolemode2 + "," + role.Rolemode3 + "," + role.Postype + "," + role.Postype2 + "," + role.Postype3 + "," + 0 + "," + 0 + "," + role.Setnature + "," + role.Isforce + "," + role.Isforce1 + "," + role.Isforce2 + ",'" + role.Backrolegoalid + "','" + role.Backrolegoalid2 + "','" + role.Backrolegoalid3 + "','" + role.Backpostype + "','" + role.Backpostype2 + "','" + role.Backpostype3 + "','" + role.Fixedstartingtime + "','" + role.Backmaxprice + "','" + role.Backminprice + "','" + role.maxprice2 + "','" + role.maxprice3 + "','" + role.backmaxprice2 + "','" + role.backmaxprice3 + "','" + role.minprice2 + "','" + role.minprice3 + "','" + role.backminprice2 + "','" + role.backminprice3 + "')");
                    }

                }

                bool result = GetDataMySQL.EXECtrance(strsql.ToArray());
                if (result)
                {
                    string sqlredis = "update   t_keyword    set islastfit='9999',rolestatus=0 ,roleid=( select id from t_tf_role   where  objrealid= realid )  where accountid=" + role.Accountid + " and  realid  in(" + rrolekeylist.Trim(',') + ")";
                    GetDataMySQL.ExecNoQ(sqlredis);

                    if (role.tagname != "")
                    {
                        long[] strarrid = IntArrayToStringArray.ConvertTo(rrolekeylist.Trim(',').Split(','));
                        DBkeyword.AddTagInfo(int.Parse(role.Accountid), strarrid, role.tagname);
                    }

                    return "执行完成";
                }
                else
                {
                    return "执行错误，请重试";
                }
            }
            else
                return "执行错误，请重试";
        }

        public static string GetRole(t_tf_Role role)
        {
            DataSet dstmp = T_CampaignKeyWord.GetRole(role.Accountid, role.Objrealid);
            string gojistate = "1";
            if (dstmp.Tables[0].Rows.Count > 0)
            {
                if (dstmp.Tables[0].Rows[0]["postype"].ToString() == dstmp.Tables[0].Rows[0]["postype2"].ToString() && dstmp.Tables[0].Rows[0]["postype"].ToString() == dstmp.Tables[0].Rows[0]["postype3"].ToString())
                {
                    if (dstmp.Tables[0].Rows[0]["backpostype"].ToString() == dstmp.Tables[0].Rows[0]["backpostype2"].ToString() && dstmp.Tables[0].Rows[0]["backpostype"].ToString() == dstmp.Tables[0].Rows[0]["backpostype3"].ToString())
                    {
                        if (dstmp.Tables[0].Rows[0]["m1"].ToString() == dstmp.Tables[0].Rows[0]["m2"].ToString() && dstmp.Tables[0].Rows[0]["m1"].ToString() == dstmp.Tables[0].Rows[0]["m3"].ToString())
                        {
                            if (dstmp.Tables[0].Rows[0]["rolegoalid"].ToString() == dstmp.Tables[0].Rows[0]["rolegoalid2"].ToString() && dstmp.Tables[0].Rows[0]["rolegoalid"].ToString() == dstmp.Tables[0].Rows[0]["rolegoalid3"].ToString())
                            {
                                if (dstmp.Tables[0].Rows[0]["maxprice"].ToString() == dstmp.Tables[0].Rows[0]["maxprice2"].ToString() && dstmp.Tables[0].Rows[0]["maxprice"].ToString() == dstmp.Tables[0].Rows[0]["maxprice3"].ToString())
                                {
                                    if (dstmp.Tables[0].Rows[0]["minprice"].ToString() == dstmp.Tables[0].Rows[0]["minprice2"].ToString() && dstmp.Tables[0].Rows[0]["minprice"].ToString() == dstmp.Tables[0].Rows[0]["minprice3"].ToString())
                                    {
                                        if (dstmp.Tables[0].Rows[0]["rolemode"].ToString() == dstmp.Tables[0].Rows[0]["rolemode2"].ToString() && dstmp.Tables[0].Rows[0]["rolemode"].ToString() == dstmp.Tables[0].Rows[0]["rolemode3"].ToString())
                                        {
                                            if (dstmp.Tables[0].Rows[0]["isforce"].ToString() == dstmp.Tables[0].Rows[0]["isforce1"].ToString() && dstmp.Tables[0].Rows[0]["isforce"].ToString() == dstmp.Tables[0].Rows[0]["isforce2"].ToString())
                                            {
                                                if (dstmp.Tables[0].Rows[0]["backrolegoalid"].ToString() == dstmp.Tables[0].Rows[0]["backrolegoalid2"].ToString() && dstmp.Tables[0].Rows[0]["backrolegoalid"].ToString() == dstmp.Tables[0].Rows[0]["backrolegoalid3"].ToString())
                                                {
                                                    if (dstmp.Tables[0].Rows[0]["backmaxprice"].ToString() == dstmp.Tables[0].Rows[0]["backmaxprice2"].ToString() && dstmp.Tables[0].Rows[0]["backmaxprice"].ToString() == dstmp.Tables[0].Rows[0]["backmaxprice3"].ToString())
                                                    {
                                                        if (dstmp.Tables[0].Rows[0]["backminprice"].ToString() == dstmp.Tables[0].Rows[0]["backminprice2"].ToString() && dstmp.Tables[0].Rows[0]["backminprice"].ToString() == dstmp.Tables[0].Rows[0]["backminprice3"].ToString())
                                                        {
                                                            gojistate = "0";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                DataSet ds = T_CampaignKeyWord.GetRoleGoal();
                string resultstr = "{\"isgoji\":\"" + gojistate + "\",";
                if (dstmp.Tables[0].Rows[0]["rolegoalid"].ToString() != "0" && dstmp.Tables[0].Rows[0]["rolegoalid"].ToString() != "11" && dstmp.Tables[0].Rows[0]["rolegoalid"].ToString() != "12")
                {
                    DataRow[] dr = ds.Tables[0].Select("id='" + dstmp.Tables[0].Rows[0]["rolegoalid"].ToString() + "'");
                    string aa = dr.Length > 0 ? dr[0]["goal"].ToString() : "";
                    string[] a = aa.Split('-');
                    if (a.Length == 1)
                    {
                        resultstr = resultstr + "\"minpaiwei\":\"" + a[0] + "\",\"maxpaiwei\":\"" + a[0] + "\",";
                    }
                    else
                    {
                        resultstr = resultstr + "\"minpaiwei\":\"" + a[0] + "\",\"maxpaiwei\":\"" + a[1] + "\",";
                    }
                }
                else
                {
                    resultstr = resultstr + "\"minpaiwei\":\"\",\"maxpaiwei\":\"\",";
                }
                if (dstmp.Tables[0].Rows[0]["rolegoalid2"].ToString() != "0" && dstmp.Tables[0].Rows[0]["rolegoalid2"].ToString() != "11" && dstmp.Tables[0].Rows[0]["rolegoalid2"].ToString() != "12")
                {
                    DataRow[] dr2 = ds.Tables[0].Select("id='" + dstmp.Tables[0].Rows[0]["rolegoalid2"].ToString() + "'");
                    string aa2 = dr2.Length > 0 ? dr2[0]["goal"].ToString() : "";
                    string[] a2 = aa2.Split('-');
                    if (a2.Length == 1)
                    {
                        resultstr = resultstr + "\"minpaiwei2\":\"" + a2[0] + "\",\"maxpaiwei2\":\"" + a2[0] + "\",";
                    }
                    else
                    {
                        resultstr = resultstr + "\"minpaiwei2\":\"" + a2[0] + "\",\"maxpaiwei2\":\"" + a2[1] + "\",";
                    }
                }
                else
                {
                    resultstr = resultstr + "\"minpaiwei2\":\"\",\"maxpaiwei2\":\"\",";
                }
                if (dstmp.Tables[0].Rows[0]["rolegoalid3"].ToString() != "0" && dstmp.Tables[0].Rows[0]["rolegoalid3"].ToString() != "11" && dstmp.Tables[0].Rows[0]["rolegoalid3"].ToString() != "12")
                {
                    DataRow[] dr3 = ds.Tables[0].Select("id='" + dstmp.Tables[0].Rows[0]["rolegoalid3"].ToString() + "'");
                    string aa3 = dr3.Length > 0 ? dr3[0]["goal"].ToString() : "";
                    string[] a3 = aa3.Split('-');
                    if (a3.Length == 1)
                    {
                        resultstr = resultstr + "\"minpaiwei3\":\"" + a3[0] + "\",\"maxpaiwei3\":\"" + a3[0] + "\",";
                    }
                    else
                    {
                        resultstr = resultstr + "\"minpaiwei3\":\"" + a3[0] + "\",\"maxpaiwei3\":\"" + a3[1] + "\",";
                    }
                }
                else
                {
                    resultstr = resultstr + "\"minpaiwei3\":\"\",\"maxpaiwei3\":\"\",";
                }

                if (dstmp.Tables[0].Rows[0]["backrolegoalid"].ToString() != "0")
                {
                    DataRow[] dr = ds.Tables[0].Select("id='" + dstmp.Tables[0].Rows[0]["backrolegoalid"].ToString() + "'");
                    string aa = dr.Length > 0 ? dr[0]["goal"].ToString() : "";
                    string[] a = aa.Split('-');
                    if (a.Length == 1)
                    {
                        resultstr = resultstr + "\"backminpaiwei\":\"" + a[0] + "\",\"backmaxpaiwei\":\"" + a[0] + "\",";
                    }
                    else
                    {
                        resultstr = resultstr + "\"backminpaiwei\":\"" + a[0] + "\",\"backmaxpaiwei\":\"" + a[1] + "\",";
                    }
                }
                else
                {
                    resultstr = resultstr + "\"backminpaiwei\":\"\",\"backmaxpaiwei\":\"\",";
                }
                if (dstmp.Tables[0].Rows[0]["backrolegoalid2"].ToString() != "0")
                {
                    DataRow[] dr2 = ds.Tables[0].Select("id='" + dstmp.Tables[0].Rows[0]["backrolegoalid2"].ToString() + "'");
                    string aa2 = dr2.Length > 0 ? dr2[0]["goal"].ToString() : "";
                    string[] a2 = aa2.Split('-');
                    if (a2.Length == 1)
                    {
                        resultstr = resultstr + "\"backminpaiwei2\":\"" + a2[0] + "\",\"backmaxpaiwei2\":\"" + a2[0] + "\",";
                    }
                    else
                    {
                        resultstr = resultstr + "\"backminpaiwei2\":\"" + a2[0] + "\",\"backmaxpaiwei2\":\"" + a2[1] + "\",";
                    }
                }
                else
                {
                    resultstr = resultstr + "\"backminpaiwei2\":\"\",\"backmaxpaiwei2\":\"\",";
                }
                if (dstmp.Tables[0].Rows[0]["backrolegoalid3"].ToString() != "0")
                {
                    DataRow[] dr3 = ds.Tables[0].Select("id='" + dstmp.Tables[0].Rows[0]["backrolegoalid3"].ToString() + "'");
                    string aa3 = dr3.Length > 0 ? dr3[0]["goal"].ToString() : "";
                    string[] a3 = aa3.Split('-');
                    if (a3.Length == 1)
                    {
                        resultstr = resultstr + "\"backminpaiwei3\":\"" + a3[0] + "\",\"backmaxpaiwei3\":\"" + a3[0] + "\",";
                    }
                    else
                    {
                        resultstr = resultstr + "\"backminpaiwei3\":\"" + a3[0] + "\",\"backmaxpaiwei3\":\"" + a3[1] + "\",";
                    }
                }
                else
                {
                    resultstr = resultstr + "\"backminpaiwei3\":\"\",\"backmaxpaiwei3\":\"\",";
                }


                if (dstmp.Tables[0].Rows[0]["postype"].ToString() == "100")
                {
                    dstmp.Tables[0].Rows[0]["postype"] = "11";
                }
                else if (dstmp.Tables[0].Rows[0]["postype"].ToString() == "101")
                {
                    dstmp.Tables[0].Rows[0]["postype"] = "12";
                }


                if (dstmp.Tables[0].Rows[0]["postype2"].ToString() == "100")
                {
                    dstmp.Tables[0].Rows[0]["postype2"] = "11";
                }
                else if (dstmp.Tables[0].Rows[0]["postype2"].ToString() == "101")
                {
                    dstmp.Tables[0].Rows[0]["postype2"] = "12";
                }


                if (dstmp.Tables[0].Rows[0]["postype3"].ToString() == "100")
                {
                    dstmp.Tables[0].Rows[0]["postype3"] = "11";
                }
                else if (dstmp.Tables[0].Rows[0]["postype3"].ToString() == "101")
                {
                    dstmp.Tables[0].Rows[0]["postype3"] = "12";
                }

                resultstr = resultstr + "\"backminprice3\":\"" + dstmp.Tables[0].Rows[0]["backminprice3"].ToString() + "\",\"backminprice2\":\"" + dstmp.Tables[0].Rows[0]["backminprice2"].ToString() + "\",\"backminprice\":\"" + dstmp.Tables[0].Rows[0]["backminprice"].ToString() + "\",\"backmaxprice3\":\"" + dstmp.Tables[0].Rows[0]["backmaxprice3"].ToString() + "\",\"backmaxprice2\":\"" + dstmp.Tables[0].Rows[0]["backmaxprice2"].ToString() + "\",\"backmaxprice\":\"" + dstmp.Tables[0].Rows[0]["backmaxprice"].ToString() + "\",\"isforce2\":\"" + dstmp.Tables[0].Rows[0]["isforce2"].ToString() + "\",\"isforce1\":\"" + dstmp.Tables[0].Rows[0]["isforce1"].ToString() + "\",\"isforce\":\"" + dstmp.Tables[0].Rows[0]["isforce"].ToString() + "\",\"rolemode3\":\"" + dstmp.Tables[0].Rows[0]["rolemode3"].ToString() + "\",\"rolemode2\":\"" + dstmp.Tables[0].Rows[0]["rolemode2"].ToString() + "\",\"rolemode\":\"" + dstmp.Tables[0].Rows[0]["rolemode"].ToString() + "\",\"minprice3\":\"" + dstmp.Tables[0].Rows[0]["minprice3"].ToString() + "\",\"minprice2\":\"" + dstmp.Tables[0].Rows[0]["minprice2"].ToString() + "\",\"minprice\":\"" + dstmp.Tables[0].Rows[0]["minprice"].ToString() + "\",\"maxprice3\":\"" + dstmp.Tables[0].Rows[0]["maxprice3"].ToString() + "\",\"maxprice2\":\"" + dstmp.Tables[0].Rows[0]["maxprice2"].ToString() + "\",\"maxprice\":\"" + dstmp.Tables[0].Rows[0]["maxprice"].ToString() + "\",\"m3\":\"" + dstmp.Tables[0].Rows[0]["m3"].ToString() + "\",\"m2\":\"" + dstmp.Tables[0].Rows[0]["m2"].ToString() + "\",\"m1\":\"" + dstmp.Tables[0].Rows[0]["m1"].ToString() + "\",\"backpostype3\":\"" + dstmp.Tables[0].Rows[0]["backpostype3"].ToString() + "\",\"backpostype2\":\"" + dstmp.Tables[0].Rows[0]["backpostype2"].ToString() + "\",\"backpostype\":\"" + dstmp.Tables[0].Rows[0]["backpostype"].ToString() + "\",\"postype\":\"" + dstmp.Tables[0].Rows[0]["postype"].ToString() + "\",\"postype2\":\"" + dstmp.Tables[0].Rows[0]["postype2"].ToString() + "\",\"postype3\":\"" + dstmp.Tables[0].Rows[0]["postype3"].ToString() + "\",\"setnature\":\"" + dstmp.Tables[0].Rows[0]["setnature"].ToString() + "\",\"maxpricemode\":\"" + dstmp.Tables[0].Rows[0]["Maxpricemode"].ToString() + "\",\"execcnt\":\"" + dstmp.Tables[0].Rows[0]["Execcnt"].ToString() + "\",\"fixedstartingtime\":\"" + dstmp.Tables[0].Rows[0]["fixedstartingtime"].ToString() + "\"}";
                return resultstr;
            }
            else
            {
                return "{\"isgoji\":\"0\",\"postype\":\"\"}";
            }
        }
        /// <summary>
        ///  关闭规则
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static string zanting(t_tf_Role role)
        {
            if (role.isall == "1")
            {
                DataSet dsuseids = new DataSet();
                dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString());
                role.rolekeylist = ",";
                if (dsuseids.Tables[0].Rows.Count > 0)
                {
                    List<string> strsql = new List<string>();
                    foreach (DataRow dritems in dsuseids.Tables[0].Rows)
                    {
                        role.rolekeylist += dritems["keyid"] + ",";
                    }
                }
            }
            role.rolekeylist = role.rolekeylist.Trim(',');

            if (role.rolekeylist != "")
            {
                if (T_CampaignKeyWord.ZanTingRole(role.Accountid, role.rolekeylist) > 0)
                {
                    return "已暂停所选规则";
                }
                else
                {
                    return "暂停有误，请重试";
                }
            }
            else
            {
                return "暂停有误，请重试";
            }
        }

        /// <summary>
        /// 暂停所有规则
        /// </summary>
        /// <returns></returns>
        public static int ZanTingAllRole()
        {
            try
            {
                int t = T_CampaignKeyWord.ZanTingAllRole();
                return t;
            }
            catch (System.Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 重新运行规则
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static string exeRole(t_tf_Role role)
        {
            if (role.isall == "1")
            {
                DataSet dsuseids = new DataSet();
                dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString());
                role.rolekeylist = ",";
                if (dsuseids.Tables[0].Rows.Count > 0)
                {
                    List<string> strsql = new List<string>();
                    foreach (DataRow dritems in dsuseids.Tables[0].Rows)
                    {
                        role.rolekeylist += dritems["keyid"] + ",";
                    }
                }
            }
            role.rolekeylist = role.rolekeylist.Trim(',');

            if (role.rolekeylist != "")
            {
                if (T_CampaignKeyWord.exeRole(role.Accountid, role.rolekeylist) > 0)
                {
                    return "已运行所选规则";
                }
                else
                {
                    return "运行规则有误，请重试";
                }
            }
            else
            {
                return "运行规则有误，请重试";
            }
        }

        /// <summary>
        ///  清除规则
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static string qingchu(t_tf_Role role)
        {
            if (role.isall == "1")
            {
                DataSet dsuseids = new DataSet();
                dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString());
                role.rolekeylist = ",";
                if (dsuseids.Tables[0].Rows.Count > 0)
                {
                    List<string> strsql = new List<string>();
                    foreach (DataRow dritems in dsuseids.Tables[0].Rows)
                    {
                        role.rolekeylist += dritems["keyid"] + ",";
                    }
                }
            }
            role.rolekeylist = role.rolekeylist.Trim(',');

            if (role.rolekeylist != "")
            {
                if (T_CampaignKeyWord.qingchuRole(role.Accountid, role.rolekeylist))
                {
                    return "已清除所选规则";
                }
                else
                {
                    return "清除有误，请重试";
                }
            }
            else
            {
                return "清除有误，请重试";
            }
        }

        /// <summary>
        ///  调整上下线
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public static string UpdateMaxMinPrice(t_tf_Role role)
        {
            if (role.isall == "1")
            {
                DataSet dsuseids = new DataSet();
                dsuseids = DBkeyword.Get_htdtableid(role.allsql.ToString());
                role.roleidList = ",";
                if (dsuseids.Tables[0].Rows.Count > 0)
                {
                    List<string> strsql = new List<string>();
                    foreach (DataRow dritems in dsuseids.Tables[0].Rows)
                    {
                        if (dritems["roleid"] != null && dritems["roleid"].ToString() != "0")
                        {
                            role.roleidList += dritems["roleid"] + ",";
                        }
                    }
                }
            }
            role.roleidList = role.roleidList.Trim().Trim(',');
            if (!string.IsNullOrEmpty(role.roleidList))
            {
                DataSet ds = T_CampaignKeyWord.GetRoleByID(role.roleidList);
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                {
                    List<string> strsql = new List<string>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string gojistate = "1";
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            if (ds.Tables[0].Rows[i]["postype"].ToString() == ds.Tables[0].Rows[i]["postype2"].ToString() && ds.Tables[0].Rows[i]["postype"].ToString() == ds.Tables[0].Rows[i]["postype3"].ToString())
                            {
                                if (ds.Tables[0].Rows[i]["backpostype"].ToString() == ds.Tables[0].Rows[i]["backpostype2"].ToString() && ds.Tables[0].Rows[i]["backpostype"].ToString() == ds.Tables[0].Rows[i]["backpostype3"].ToString())
                                {
                                    if (ds.Tables[0].Rows[i]["m1"].ToString() == ds.Tables[0].Rows[i]["m2"].ToString() && ds.Tables[0].Rows[i]["m1"].ToString() == ds.Tables[0].Rows[i]["m3"].ToString())
                                    {
                                        if (ds.Tables[0].Rows[i]["rolegoalid"].ToString() == ds.Tables[0].Rows[i]["rolegoalid2"].ToString() && ds.Tables[0].Rows[i]["rolegoalid"].ToString() == ds.Tables[0].Rows[i]["rolegoalid3"].ToString())
                                        {
                                            if (ds.Tables[0].Rows[i]["maxprice"].ToString() == ds.Tables[0].Rows[i]["maxprice2"].ToString() && ds.Tables[0].Rows[i]["maxprice"].ToString() == ds.Tables[0].Rows[i]["maxprice3"].ToString())
                                            {
                                                if (ds.Tables[0].Rows[i]["minprice"].ToString() == ds.Tables[0].Rows[i]["minprice2"].ToString() && ds.Tables[0].Rows[i]["minprice"].ToString() == ds.Tables[0].Rows[i]["minprice3"].ToString())
                                                {
                                                    if (ds.Tables[0].Rows[i]["rolemode"].ToString() == ds.Tables[0].Rows[i]["rolemode2"].ToString() && ds.Tables[0].Rows[i]["rolemode"].ToString() == ds.Tables[0].Rows[i]["rolemode3"].ToString())
                                                    {
                                                        if (ds.Tables[0].Rows[i]["isforce"].ToString() == ds.Tables[0].Rows[i]["isforce1"].ToString() && ds.Tables[0].Rows[i]["isforce"].ToString() == ds.Tables[0].Rows[i]["isforce2"].ToString())
                                                        {
                                                            if (ds.Tables[0].Rows[i]["backrolegoalid"].ToString() == ds.Tables[0].Rows[i]["backrolegoalid2"].ToString() && ds.Tables[0].Rows[i]["backrolegoalid"].ToString() == ds.Tables[0].Rows[i]["backrolegoalid3"].ToString())
                                                            {
                                                                if (ds.Tables[0].Rows[i]["backmaxprice"].ToString() == ds.Tables[0].Rows[i]["backmaxprice2"].ToString() && ds.Tables[0].Rows[i]["backmaxprice"].ToString() == ds.Tables[0].Rows[i]["backmaxprice3"].ToString())
                                                                {
                                                                    if (ds.Tables[0].Rows[i]["backminprice"].ToString() == ds.Tables[0].Rows[i]["backminprice2"].ToString() && ds.Tables[0].Rows[i]["backminprice"].ToString() == ds.Tables[0].Rows[i]["backminprice3"].ToString())
                                                                    {
                                                                        gojistate = "0";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        t_tf_Role roleupdate = new t_tf_Role();
                        roleupdate.ID = ds.Tables[0].Rows[i]["id"].ToString();

                        if (gojistate == "0")//需要对数值比例进行修改
                        {
                            if (ds.Tables[0].Rows[i]["backpostype"].ToString() != "404")//需要修改上下线
                            {
                                roleupdate.Maxprice = role.Maxprice;
                                roleupdate.maxprice2 = roleupdate.Maxprice;
                                roleupdate.maxprice3 = roleupdate.Maxprice;
                                roleupdate.Minprice = role.Minprice;
                                roleupdate.minprice2 = roleupdate.Minprice;
                                roleupdate.minprice3 = roleupdate.Minprice;
                                if (double.Parse(roleupdate.Maxprice) > double.Parse(ds.Tables[0].Rows[i]["Backmaxprice"].ToString()))
                                {
                                    strsql.Add("update t_tf_role set maxprice=" + roleupdate.Maxprice + ",maxprice2=" + roleupdate.maxprice2 + ",maxprice3=" + roleupdate.maxprice3 + ",minprice=" + roleupdate.Minprice + ",minprice2=" + roleupdate.minprice2 + ",minprice3=" + roleupdate.minprice3 + "  where id =" + roleupdate.ID);
                                }
                                else
                                {
                                    double rate = double.Parse(roleupdate.Maxprice) / double.Parse(ds.Tables[0].Rows[i]["maxprice"].ToString());
                                    roleupdate.Backmaxprice = (double.Parse(ds.Tables[0].Rows[i]["Backmaxprice"].ToString()) * rate).ToString("f2");
                                    roleupdate.backmaxprice3 = roleupdate.Backmaxprice;
                                    roleupdate.backmaxprice2 = roleupdate.Backmaxprice;
                                    roleupdate.Backminprice = (double.Parse(ds.Tables[0].Rows[i]["Backminprice"].ToString()) * rate).ToString("f2");
                                    roleupdate.backminprice2 = roleupdate.Backminprice;
                                    roleupdate.backminprice3 = roleupdate.Backminprice;
                                    strsql.Add("update t_tf_role set maxprice=" + roleupdate.Maxprice + ",maxprice2=" + roleupdate.maxprice2 + ",maxprice3=" + roleupdate.maxprice3 + ",minprice=" + roleupdate.Minprice + ",minprice2=" + roleupdate.minprice2 + ",minprice3=" + roleupdate.minprice3 + ",backmaxprice=" + roleupdate.Backmaxprice + ",backmaxprice2=" + roleupdate.backmaxprice2 + ",backmaxprice3=" + roleupdate.backmaxprice3 + ",backminprice=" + roleupdate.Backminprice + ",backminprice2=" + roleupdate.backminprice2 + ",backminprice3=" + roleupdate.backminprice3 + "  where id =" + roleupdate.ID);
                                }
                            }
                            else
                            {
                                //直接修改值就可以了
                                roleupdate.Maxprice = role.Maxprice;
                                roleupdate.maxprice2 = roleupdate.Maxprice;
                                roleupdate.maxprice3 = roleupdate.Maxprice;
                                roleupdate.Minprice = role.Minprice;
                                roleupdate.minprice2 = roleupdate.Minprice;
                                roleupdate.minprice3 = roleupdate.Minprice;
                                //把上线改成空去
                                roleupdate.Backminprice = "0";
                                roleupdate.backminprice2 = "0";
                                roleupdate.backminprice3 = "0";

                                roleupdate.backmaxprice3 = "0";
                                roleupdate.backmaxprice2 = "0";
                                roleupdate.Backmaxprice = "0";

                                strsql.Add("update t_tf_role set maxprice=" + roleupdate.Maxprice + ",maxprice2=" + roleupdate.maxprice2 + ",maxprice3=" + roleupdate.maxprice3 + ",minprice=" + roleupdate.Minprice + ",minprice2=" + roleupdate.minprice2 + ",minprice3=" + roleupdate.minprice3 + ",backmaxprice=" + roleupdate.Backminprice + ",backmaxprice2=" + roleupdate.backmaxprice2 + ",backmaxprice3=" + roleupdate.backmaxprice3 + ",backminprice=" + roleupdate.Backminprice + ",backminprice2=" + roleupdate.backminprice2 + ",backminprice3=" + roleupdate.backminprice3 + "  where id =" + roleupdate.ID);
                            }
                        }
                        else
                        {
                            int nowhourtime = System.DateTime.Now.Hour;
                            int nowhourtime2 = System.DateTime.Now.Hour;

                            string posttype = "posttype";
                            string backpostype = "backpostype";
                            string maxprice = "maxprice";
                            string minprice = "minprice";
                            string Backmaxprice = "Backmaxprice";
                            string backminprice = "backminprice";

                            //获取时间段表
                            DataSet dssettime = DBkeyword.Get_t_p1_SetTime();

                            if (dssettime != null)
                            {

                                if (dssettime.Tables != null)
                                {
                                    if (dssettime.Tables[0].Rows != null)
                                    {
                                        int firstend = int.Parse(dssettime.Tables[0].Rows[0]["fe"].ToString());
                                        if (int.Parse(dssettime.Tables[0].Rows[0]["fs"].ToString()) > firstend)
                                        {
                                            firstend = firstend + 24;
                                            if (nowhourtime < int.Parse(dssettime.Tables[0].Rows[0]["fs"].ToString()))
                                            {
                                                nowhourtime = nowhourtime + 24;
                                            }
                                        }


                                        int secondend = int.Parse(dssettime.Tables[0].Rows[0]["se"].ToString());
                                        if (int.Parse(dssettime.Tables[0].Rows[0]["ss"].ToString()) > secondend)
                                        {
                                            secondend = secondend + 24;
                                            if (nowhourtime2 < int.Parse(dssettime.Tables[0].Rows[0]["ss"].ToString()))
                                            {
                                                nowhourtime2 = nowhourtime2 + 24;
                                            }
                                        }


                                        if (int.Parse(dssettime.Tables[0].Rows[0]["fs"].ToString()) <= nowhourtime && nowhourtime < firstend)
                                        {
                                            posttype = "posttype";
                                            backpostype = "backpostype";
                                            maxprice = "maxprice";
                                            minprice = "minprice";
                                            Backmaxprice = "Backmaxprice";
                                            backminprice = "backminprice";
                                        }
                                        else if (int.Parse(dssettime.Tables[0].Rows[0]["ss"].ToString()) <= nowhourtime2 && nowhourtime2 < secondend)
                                        {
                                            posttype = "posttype2";
                                            backpostype = "backpostype2";
                                            maxprice = "maxprice2";
                                            minprice = "minprice2";
                                            Backmaxprice = "Backmaxprice2";
                                            backminprice = "backminprice2";
                                        }
                                        else
                                        {
                                            posttype = "posttype3";
                                            backpostype = "backpostype3";
                                            maxprice = "maxprice3";
                                            minprice = "minprice3";
                                            Backmaxprice = "Backmaxprice3";
                                            backminprice = "backminprice3";
                                        }
                                    }
                                }
                            }

                            if (ds.Tables[0].Rows[i][backpostype].ToString() != "404")
                            {

                                if (double.Parse(role.Maxprice) > double.Parse(ds.Tables[0].Rows[i][Backmaxprice].ToString()))
                                {
                                    strsql.Add("update t_tf_role set " + maxprice + " =" + role.Maxprice + "," + minprice + "=" + role.Minprice + " where id=" + roleupdate.ID);
                                }
                                else
                                {
                                    double rate = double.Parse(role.Maxprice) / double.Parse(ds.Tables[0].Rows[i][maxprice].ToString());
                                    roleupdate.Backmaxprice = (double.Parse(ds.Tables[0].Rows[i][Backmaxprice].ToString()) * rate).ToString("f2");
                                    roleupdate.Backminprice = (double.Parse(ds.Tables[0].Rows[i][backminprice].ToString()) * rate).ToString("f2");

                                    strsql.Add("update t_tf_role set " + maxprice + " =" + role.Maxprice + "," + minprice + "=" + role.Minprice + "," + Backmaxprice + "=" + roleupdate.Backmaxprice + "," + backminprice + "=" + roleupdate.Backminprice + "  where id=" + roleupdate.ID);
                                }
                            }
                            else
                            {
                                strsql.Add("update t_tf_role set " + maxprice + " =" + role.Maxprice + "," + minprice + "=" + role.Minprice + " where id=" + roleupdate.ID);
                            }

                        }
                    }
                    strsql.Add("update t_keyword set islastfit='9999'  where roleid in(" + role.roleidList + ")");
                    if (strsql.Count > 0)
                    {
                        bool result = GetDataMySQL.EXECtrance(strsql.ToArray());
                        if (result)
                        {
                            return "设置成功";
                        }
                        else
                        {
                            return "设置出错，请重试";
                        }
                    }
                }
            }

            return "设置成功";
        }
    }
}

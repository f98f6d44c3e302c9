-- Tables of the site's SQLite stores, as 002_DB, 006_SydeRa and 010_Web3 read and write them.
-- Dates are TEXT 'yyyy-MM-dd HH:mm:ss'; numbers that the SQL divides are REAL.
-- The stores are made from this file by mkstore.sh beside it (README.md says how).

-- ==== main store: <path>\cs\jbs.dll (DataDB.GetData) ====

CREATE TABLE t_account (id INTEGER PRIMARY KEY AUTOINCREMENT, username TEXT, password TEXT, displayname TEXT,
  searchengineid INTEGER, customerid INTEGER, client TEXT, displayrate REAL, region TEXT, url TEXT, m1 TEXT,
  param1 TEXT, param2 TEXT, param3 TEXT, param4 TEXT, param5 TEXT, starttime TEXT, endtime TEXT,
  reqflag INTEGER DEFAULT 0, reqtime TEXT, reqstr TEXT, pause INTEGER DEFAULT 0, accountstate TEXT, bindstate TEXT,
  qiao_username TEXT, qiao_password TEXT, gausername TEXT, gapassword TEXT, gawebproperty TEXT, needgaparam INTEGER,
  email TEXT, remark TEXT, moneytotal REAL, oktimes INTEGER);
CREATE TABLE t_customer (id INTEGER PRIMARY KEY AUTOINCREMENT, aname TEXT);
CREATE TABLE t_campaign (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, realid INTEGER, aname TEXT,
  region TEXT, status TEXT, pause INTEGER DEFAULT 0, budget REAL, reqflag INTEGER DEFAULT 0, reqstr TEXT, reqtime TEXT,
  updatetype INTEGER, downareaid INTEGER, machinetype INTEGER, mprice_factor REAL, startdate TEXT, hasenddate INTEGER,
  enddate TEXT, hasnetwork INTEGER, networksearch INTEGER, networkcop INTEGER, networkcontent INTEGER,
  hasbudget INTEGER, autoprice INTEGER, autopricemax REAL, expectation TEXT, speedup INTEGER, showtime TEXT,
  showturn INTEGER, showtype INTEGER, excludeurls TEXT, excludekeyword TEXT, mark TEXT, publish INTEGER,
  m1 TEXT, m2 TEXT, m3 TEXT, clicks INTEGER, cost REAL, cpc REAL);
CREATE TABLE t_group (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, campaignid INTEGER, realid INTEGER,
  realcampaignid INTEGER, aname TEXT, pause INTEGER DEFAULT 0, status TEXT);
CREATE TABLE t_keyword (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, campaignid INTEGER, groupid INTEGER,
  realid INTEGER, realcampaignid INTEGER, realgroupid INTEGER, aname TEXT, price REAL, matchtype INTEGER,
  qscore INTEGER, roleid INTEGER DEFAULT 0, rolestatus INTEGER DEFAULT 0, islastfit TEXT, lastfittime TEXT,
  lastpos INTEGER, postype INTEGER, status TEXT, url TEXT, pcurl TEXT, mobileurl TEXT, clicks INTEGER, cpc REAL,
  showtimes INTEGER, cvr REAL, cpcv REAL, consultation INTEGER, ordertrans INTEGER, bridgetrans INTEGER,
  takeyid INTEGER, updatetime TEXT);
CREATE TABLE t_idea (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, realid INTEGER, url TEXT, desc1 TEXT,
  desc2 TEXT);

CREATE TABLE t_tf_role (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, objtype INTEGER, objrealid INTEGER,
  planid INTEGER, unitid INTEGER, rolegoalid INTEGER, rolegoalid2 INTEGER, rolegoalid3 INTEGER,
  rolemode INTEGER, rolemode2 INTEGER, rolemode3 INTEGER, postype INTEGER, postype2 INTEGER, postype3 INTEGER,
  m1 TEXT, m2 TEXT, m3 TEXT, maxprice REAL, maxprice2 REAL, maxprice3 REAL, minprice REAL, minprice2 REAL,
  minprice3 REAL, maxpricemode INTEGER, execcnt INTEGER, level INTEGER, state INTEGER, exestate INTEGER,
  lastexectime TEXT, isuserdefined INTEGER, sdate TEXT, edate TEXT, stepprice REAL, intervaltime INTEGER,
  creatorid INTEGER, cdate TEXT, desccpc REAL, manual INTEGER, stopreason INTEGER, roleoldprice REAL,
  machinetype INTEGER, setnature TEXT, isforce INTEGER, isforce1 INTEGER, isforce2 INTEGER,
  backrolegoalid INTEGER, backrolegoalid2 INTEGER, backrolegoalid3 INTEGER, backpostype INTEGER DEFAULT 404,
  backpostype2 INTEGER DEFAULT 404, backpostype3 INTEGER DEFAULT 404, backmaxprice REAL, backmaxprice2 REAL, backmaxprice3 REAL,
  backminprice REAL, backminprice2 REAL, backminprice3 REAL, fixedstartingtime TEXT);
CREATE TABLE t_tf_role_goal (id INTEGER PRIMARY KEY AUTOINCREMENT, aname TEXT, goal TEXT);
CREATE TABLE t_tf_role_temp (accountid INTEGER, objrealid INTEGER, rolegoalid INTEGER, postype INTEGER,
  maxprice REAL, minprice REAL, newprice REAL);
CREATE TABLE t_tf_usertag (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, keyid INTEGER, tagname TEXT);
CREATE TABLE t_tf_datetype (id INTEGER, name TEXT);
CREATE TABLE t_tf_filtertype (id INTEGER, name TEXT);

CREATE TABLE t_task (id INTEGER PRIMARY KEY AUTOINCREMENT, tasktype INTEGER, taskcontent TEXT, state INTEGER,
  statestr TEXT, mediaid INTEGER);
CREATE TABLE t_task_keylist (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, keyid INTEGER, keyword TEXT,
  accountid INTEGER, keyrealid INTEGER, realcampid INTEGER, realgroupid INTEGER, downareaid INTEGER, mediaid INTEGER);
CREATE TABLE t_tj_keylist (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, keyword TEXT, bcnt INTEGER,
  state INTEGER, posstate TEXT, pos1 TEXT, enginetype INTEGER);
CREATE TABLE t_keyword_state (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, keyword TEXT, scnt TEXT, click INTEGER, pos INTEGER);
CREATE TABLE t_publish_keyword (taskid INTEGER, accountid INTEGER, keyword TEXT, realcampaignid INTEGER,
  realgroupid INTEGER);
CREATE TABLE t_nature_keyword (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, keyid INTEGER, keyword TEXT,
  myweb TEXT, mypos INTEGER, mysnapshot TEXT, desweb TEXT, despos INTEGER, dessnapshot TEXT, engineid INTEGER,
  sdate TEXT);

CREATE TABLE t_p1 (id INTEGER PRIMARY KEY AUTOINCREMENT, m1 TEXT, m2 TEXT, m3 TEXT, m4 INTEGER, m5 INTEGER, m6 TEXT);
CREATE TABLE t_login (id INTEGER PRIMARY KEY AUTOINCREMENT, state INTEGER, st TEXT, kkeyeusername TEXT);
CREATE TABLE t_log (id INTEGER PRIMARY KEY AUTOINCREMENT, descript TEXT, detail TEXT, systime TEXT);
CREATE TABLE t_product_function (pid INTEGER PRIMARY KEY, name TEXT, description TEXT, price REAL, type INTEGER,
  url TEXT, search INTEGER, searchlist TEXT);
CREATE TABLE t_userpriv (id INTEGER PRIMARY KEY AUTOINCREMENT, tpid INTEGER, userid INTEGER, startdate TEXT,
  enddate TEXT, state INTEGER, rdate TEXT, type INTEGER, cost REAL, money REAL);
CREATE TABLE t_s_prices (id INTEGER PRIMARY KEY AUTOINCREMENT, functionid INTEGER, money INTEGER, quota INTEGER,
  months INTEGER);
CREATE TABLE t_searchengine (id INTEGER, ganame TEXT);
CREATE TABLE t_click_checkurl (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, url TEXT, status INTEGER);
CREATE TABLE t_click_ip_blacklist (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, ip TEXT);
CREATE TABLE t_jj_downloadname (id INTEGER, aname TEXT, parent INTEGER, bid INTEGER, id360 INTEGER);

CREATE TABLE t_al_config (accountid INTEGER, starttime TEXT, endtime TEXT, pause INTEGER, pos INTEGER,
  lastchecktime TEXT, m1 INTEGER, m4 INTEGER, m5 TEXT, bootstartuptype INTEGER, softstartuptype INTEGER,
  delaytype INTEGER, losttype INTEGER, lost INTEGER, stagger INTEGER, staggertype INTEGER);
CREATE TABLE t_al_pdinfo (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, realid INTEGER, title TEXT,
  qscore INTEGER, type INTEGER, parttime1 TEXT, parttime2 TEXT, parttime3 TEXT, repubstate INTEGER);
CREATE TABLE t_al_class (offerid INTEGER, groupid INTEGER);
CREATE TABLE t_al_group (groupid INTEGER, pargroupid INTEGER, groupname TEXT);

CREATE TABLE t_report_record (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, dt TEXT, state INTEGER);
CREATE TABLE t_keyword_bak_ctrl (id INTEGER PRIMARY KEY AUTOINCREMENT, baktime TEXT, accountid INTEGER,
  keywordcnt INTEGER);
CREATE TABLE t_keyword_price_bak (id INTEGER PRIMARY KEY AUTOINCREMENT, bakctrlid INTEGER, realid INTEGER, price REAL,
  campaignid INTEGER, groupid INTEGER);
CREATE TABLE t_MyKeyWord_Tag (ID INTEGER PRIMARY KEY AUTOINCREMENT, tagName TEXT, CreateTime TEXT);
CREATE TABLE t_MyKeyWord_KeyWordTag (kid INTEGER, tid INTEGER);
CREATE TABLE t_task_idea (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, accountid INTEGER, realcampaignid INTEGER, realgroupid INTEGER, title TEXT, des1 TEXT, des2 TEXT, showurl TEXT, desurl TEXT, mid INTEGER, postype INTEGER, pos INTEGER, areaid TEXT);
CREATE TABLE t_MyKeyWord_KeyWord (ID INTEGER PRIMARY KEY AUTOINCREMENT, Keyword TEXT, Bcnt TEXT, PosState TEXT, Pos1 TEXT, CreateTime TEXT);

CREATE TABLE t_account_cost_daily (accountid INTEGER, dt TEXT, cost REAL, clks REAL, imps REAL, ctr REAL, cpc REAL);
CREATE TABLE t_campaign_cost_daily (accountid INTEGER, dt TEXT, planrealid INTEGER, planname TEXT, cost REAL,
  clks REAL, imps REAL, ctr REAL, machinetype INTEGER);
CREATE TABLE t_cost_group (accountid INTEGER, dt TEXT, planrealid INTEGER, keyid INTEGER, keyname TEXT, cost REAL,
  clicks REAL, imps REAL, ctr REAL);
CREATE TABLE t_cost_keyword (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, dt TEXT, planrealid INTEGER,
  unitrealid INTEGER, keyid INTEGER, keyname TEXT, cost REAL, clicks REAL, imps REAL, ctr REAL, avgrank REAL);
CREATE TABLE t_cost_idea (accountid INTEGER, dt TEXT, planrealid INTEGER, unitrealid INTEGER, keyid INTEGER,
  keyname TEXT, cost REAL, clicks REAL, imps REAL, ctr REAL);
CREATE TABLE t_cost_area (accountid INTEGER, dt TEXT, areaname TEXT, cost REAL);

CREATE TABLE t_ga_period (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, startdate TEXT, enddate TEXT,
  status INTEGER, searchengineid INTEGER);
CREATE TABLE t_ga_goal (periodid INTEGER, number INTEGER, name TEXT);
CREATE TABLE t_ga_summary (periodid INTEGER, keyname TEXT, visits REAL, visitors REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_dayline (periodid INTEGER, keyname TEXT, visits REAL, visitors REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_map (periodid INTEGER, keyname TEXT, visits REAL, visitors REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_newvisitor (periodid INTEGER, keyname TEXT, visits REAL, visitors REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_language (periodid INTEGER, keyname TEXT, visits REAL, visitors REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_source (periodid INTEGER, source TEXT, medium TEXT, visits REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_map_region (periodid INTEGER, source TEXT, medium TEXT, visits REAL, pageviews REAL,
  timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL);
CREATE TABLE t_ga_source_campaign (periodid INTEGER, keyname TEXT, visits REAL, pageviews REAL, timeOnSite REAL,
  bounces REAL, entrances REAL, newVisits REAL, visitors REAL, goal1Completions REAL, goal2Completions REAL,
  goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL, goal7Completions
  REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll REAL,
  goalStartsAll REAL);
CREATE TABLE t_ga_source_adgroup (periodid INTEGER, keyname TEXT, visits REAL, pageviews REAL, timeOnSite REAL,
  bounces REAL, entrances REAL, newVisits REAL, visitors REAL, goal1Completions REAL, goal2Completions REAL,
  goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL, goal7Completions
  REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll REAL,
  goalStartsAll REAL);
CREATE TABLE t_ga_source_idea (periodid INTEGER, keyname TEXT, visits REAL, pageviews REAL, timeOnSite REAL,
  bounces REAL, entrances REAL, newVisits REAL, visitors REAL, goal1Completions REAL, goal2Completions REAL,
  goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL, goal7Completions
  REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll REAL,
  goalStartsAll REAL);
CREATE TABLE t_ga_source_keyword (periodid INTEGER, campaign TEXT, adgroup TEXT, keyname TEXT, visits REAL,
  pageviews REAL, timeOnSite REAL, bounces REAL, entrances REAL, newVisits REAL, visitors REAL, goal1Completions
  REAL, goal2Completions REAL, goal3Completions REAL, goal4Completions REAL, goal5Completions REAL,
  goal6Completions REAL, goal7Completions REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions
  REAL, goalCompletionsAll REAL, goalStartsAll REAL);
CREATE TABLE t_ga_source_campaign_goal (periodid INTEGER, keyname TEXT, goal1Completions REAL, goal2Completions
  REAL, goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL,
  goal7Completions REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll
  REAL);
CREATE TABLE t_ga_source_adgroup_goal (periodid INTEGER, keyname TEXT, goal1Completions REAL, goal2Completions
  REAL, goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL,
  goal7Completions REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll
  REAL);
CREATE TABLE t_ga_source_idea_goal (periodid INTEGER, keyname TEXT, goal1Completions REAL, goal2Completions
  REAL, goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL,
  goal7Completions REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll
  REAL);
CREATE TABLE t_ga_source_keyword_goal (periodid INTEGER, campaign TEXT, adgroup TEXT, keyname TEXT,
  goal1Completions REAL, goal2Completions REAL, goal3Completions REAL, goal4Completions REAL, goal5Completions
  REAL, goal6Completions REAL, goal7Completions REAL, goal8Completions REAL, goal9Completions REAL,
  goal10Completions REAL, goalCompletionsAll REAL);
CREATE TABLE t_ga_goal_summary (periodid INTEGER, keyname TEXT, goal1Completions REAL, goal2Completions REAL,
  goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL, goal7Completions
  REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll REAL);
CREATE TABLE t_ga_goal_dayline (periodid INTEGER, keyname TEXT, goal1Completions REAL, goal2Completions REAL,
  goal3Completions REAL, goal4Completions REAL, goal5Completions REAL, goal6Completions REAL, goal7Completions
  REAL, goal8Completions REAL, goal9Completions REAL, goal10Completions REAL, goalCompletionsAll REAL);
CREATE TABLE t_ga_loyalty (periodid INTEGER, keyname TEXT, visits REAL);
CREATE TABLE t_ga_recency (periodid INTEGER, keyname TEXT, visits REAL);
CREATE TABLE t_ga_visitlength (periodid INTEGER, keyname TEXT, visits REAL);
CREATE TABLE t_ga_visitdepth (periodid INTEGER, keyname TEXT, visits REAL);
CREATE TABLE t_ga_content_temp (periodid INTEGER, keyname TEXT, pageviews REAL, visits REAL, timeOnPage REAL,
  bounces REAL, entrances REAL, exits REAL, newVisits REAL);
CREATE TABLE t_ga_content_page (periodid INTEGER, keyname TEXT, pageviews REAL, visits REAL, timeOnPage REAL,
  bounces REAL, entrances REAL, exits REAL, newVisits REAL);
CREATE TABLE t_ga_content_title (periodid INTEGER, keyname TEXT, pageviews REAL, visits REAL, timeOnPage REAL,
  bounces REAL, entrances REAL, exits REAL, newVisits REAL);
CREATE TABLE t_ga_content_landing (periodid INTEGER, keyname TEXT, pageviews REAL, visits REAL, timeOnPage REAL,
  bounces REAL, entrances REAL, exits REAL, newVisits REAL);
CREATE TABLE t_ga_content_exit (periodid INTEGER, keyname TEXT, pageviews REAL, visits REAL, timeOnPage REAL,
  bounces REAL, entrances REAL, exits REAL, newVisits REAL);

CREATE TABLE t_adhost_list (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, url TEXT);
CREATE TABLE t_adhost_pos (adid INTEGER, keyid INTEGER, pos INTEGER, rdate TEXT);
CREATE TABLE t_competitor (adid INTEGER, lastdate TEXT);
CREATE TABLE t_all_keyword (id INTEGER PRIMARY KEY AUTOINCREMENT, keyword TEXT);
CREATE TABLE t_key_compete (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, keyid INTEGER, cnt INTEGER DEFAULT 0);
CREATE TABLE t_trytofit (accountid INTEGER, keyword TEXT, price REAL, pos INTEGER, postype INTEGER, afterprice REAL,
  afterpos INTEGER, afterpostype INTEGER, clicks REAL, allclicks REAL, clickscnt REAL, alltimes REAL, cnt INTEGER,
  keycnt INTEGER, lasttime TEXT, endtime TEXT, status INTEGER, state INTEGER, reduce REAL, pricedown REAL,
  qscore INTEGER, url TEXT, firsturl TEXT);
CREATE TABLE t_trytofit_ctrl (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, lasttime TEXT, status INTEGER DEFAULT 0,
  cnt INTEGER);

CREATE TABLE t_ajust_campaign_log (accountid INTEGER, stime TEXT, content TEXT);
CREATE TABLE t_area_status (accountid INTEGER, areaid INTEGER, laststatus INTEGER);
CREATE TABLE t_effect_result (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, accountid INTEGER,
  areaid INTEGER, realplanid INTEGER, starttime TEXT, closetime TEXT, pausetime TEXT, status INTEGER, cost REAL,
  economies REAL);
CREATE TABLE t_pause_plan (accountid INTEGER, areaid INTEGER, realplanid INTEGER, realplancount INTEGER,
  status INTEGER);
CREATE TABLE t_speed_result (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER, areaid INTEGER, starttime TEXT,
  station TEXT, delay REAL, delaycount INTEGER, cha TEXT);
CREATE TABLE t_user_defined_speed_result (id INTEGER PRIMARY KEY AUTOINCREMENT, taskid INTEGER, areaid INTEGER,
  station TEXT, delay REAL, cha TEXT);
CREATE TABLE t_test_speed (accountid INTEGER, starttime TEXT, status INTEGER, clientstatus INTEGER,
  webstatus INTEGER, isdealwith INTEGER, prompt INTEGER, cause TEXT, url TEXT);
-- t_visibleColumn is created by the code itself (DBkeyword.Create_t_visibleColumn).

-- rows the code updates and reads but never inserts
INSERT INTO t_p1 (m1) VALUES ('istryoverdue');

-- reference data: the 34 provinces, numbered as DB.Lib.downRegion (cities are not known from the code)
INSERT INTO t_jj_downloadname (id, aname, parent, bid, id360) VALUES (1,'北京',0,1,1),(2,'天津',0,2,2),(3,'河北',0,3,3),(4,'山西',0,4,4),(5,'内蒙古',0,5,5),(6,'辽宁',0,6,6),(7,'吉林',0,7,7),(8,'黑龙江',0,8,8),(9,'上海',0,9,9),(10,'江苏',0,10,10),(11,'浙江',0,11,11),(12,'安徽',0,12,12),(13,'福建',0,13,13),(14,'江西',0,14,14),(15,'山东',0,15,15),(16,'河南',0,16,16),(17,'湖北',0,17,17),(18,'湖南',0,18,18),(19,'广东',0,19,19),(20,'广西',0,20,20),(21,'海南',0,21,21),(22,'重庆',0,22,22),(23,'四川',0,23,23),(24,'贵州',0,24,24),(25,'云南',0,25,25),(26,'西藏',0,26,26),(27,'陕西',0,27,27),(28,'甘肃',0,28,28),(29,'青海',0,29,29),(30,'宁夏',0,30,30),(31,'新疆',0,31,31),(32,'台湾',0,32,32),(33,'香港',0,33,33),(34,'澳门',0,34,34);

-- ==== history store: <path>\cs\jbshis.dll (DataDB.GetDataHis), one table per month ====
-- named t_historyprice_<year>_<month, no leading zero>; the line below is the model: YYYY_M is replaced per month.
CREATE TABLE IF NOT EXISTS t_historyprice_YYYY_M (id INTEGER PRIMARY KEY AUTOINCREMENT, accountid INTEGER,
  username TEXT, searchengine INTEGER, planid INTEGER, unitid INTEGER, keyid INTEGER, keyword TEXT, planname TEXT,
  groupname TEXT, areaid INTEGER, areaname TEXT, sdate TEXT, state INTEGER, reason TEXT, reasonnew TEXT, price REAL,
  oldprc REAL, maxprice REAL, firstprice REAL, pos INTEGER, postype INTEGER, kpostype INTEGER, lastpos INTEGER,
  firstpos INTEGER, firstpostype INTEGER, frepos INTEGER, nextpos INTEGER, qscore INTEGER, goal TEXT, goalid INTEGER,
  roleid INTEGER, rolegoalid INTEGER, rolelevel INTEGER, rolemode INTEGER, rolestate INTEGER, despostype INTEGER,
  leftcnt INTEGER, rightcnt INTEGER, m1 TEXT, m2 TEXT, execcnt INTEGER, islast INTEGER, machinetype INTEGER,
  naturepos INTEGER);

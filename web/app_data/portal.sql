create table portal_pages (
  id int identity(1,1) primary key,
  pagename nvarchar(500),
  parentid int default 0,
  orderid int default 0,
  note nvarchar(500),
  types nvarchar(50),
  moduleid int,
  tabid int,
  path nvarchar(200),
  pageurl nvarchar(500),
  needaudit int default 0,
  ispublic int default 0
)
GO
create table Portal_Tabs (
  tabid int identity(1,1) primary key,
  tabname nvarchar(100),
  accessroles nvarchar(500),
  taborder float default 0,
  istop int default 1,
  url nvarchar(500),
  target nvarchar(50),
  rewritename nvarchar(200),
  newtabid nvarchar(50)
)
GO
create table portal_tabsecurity (
  id int identity(1,1) primary key,
  tabid int,
  name nvarchar(100),
  sectype nvarchar(20),
  attribute nvarchar(20) default N'',
  roletype int default 0
)
GO
create table portal_modules (
  moduleid int identity(1,1) primary key,
  modulename nvarchar(200),
  editroles nvarchar(500),
  moduledefid int,
  panelname nvarchar(50),
  cachetimeout int default 0,
  moduleorder int default 0,
  tabid int,
  width int default 0,
  height int default 0,
  cssclass nvarchar(100),
  showhand int default 0,
  css nvarchar(max) default N''
)
GO
create table portal_moduledefinitions (
  id int identity(1,1) primary key,
  moduledefid int,
  friendlyname nvarchar(100),
  sourcefile nvarchar(200),
  intro nvarchar(500),
  cachetime int default 0
)
GO
create table portal_news (
  itemid int identity(1,1) primary key,
  title nvarchar(500),
  catid int,
  moduleid int,
  uid int,
  username nvarchar(50),
  intro nvarchar(max),
  contents nvarchar(max),
  style nvarchar(500),
  pagestyle nvarchar(500),
  url nvarchar(500),
  titleimg nvarchar(500) default N'',
  littletitle nvarchar(500),
  source nvarchar(200),
  sourcelink nvarchar(500),
  author nvarchar(100),
  comment nvarchar(10),
  tags nvarchar(500),
  toptype nvarchar(10),
  adddate datetime default getdate(),
  click int default 0,
  isdeleted int default 0,
  picpath nvarchar(500),
  remarkcounts int default 0
)
GO
create table portal_newscategory (
  catid int identity(1,1) primary key,
  moduleid int,
  catname nvarchar(100),
  uid int,
  username nvarchar(50),
  orderid int default 0,
  opusername nvarchar(50)
)
GO
create table portal_newspages (
  id int identity(1,1) primary key,
  newsid int,
  pageindex int default 0,
  pagecontents nvarchar(max),
  pagetitle nvarchar(500),
  pagestyle nvarchar(500),
  isdeleted int default 0
)
GO
create table portal_newstag (
  id int identity(1,1) primary key,
  tagname nvarchar(100),
  counts int default 0
)
GO
create table Portal_Announcements (
  itemid int identity(1,1) primary key,
  moduleid int,
  uid int,
  createdate datetime default getdate(),
  title nvarchar(500),
  intro nvarchar(max),
  detail nvarchar(max),
  releasedepartment nvarchar(100),
  username nvarchar(50),
  istop int default 0,
  catid int,
  click int default 0
)
GO
create table Portal_Announcementscat (
  id int identity(1,1) primary key,
  moduleid int,
  catname nvarchar(100),
  orderid int default 0,
  opusername nvarchar(50),
  uid int default 0
)
GO
create table Portal_Documents (
  itemid int identity(1,1) primary key,
  moduleid int,
  uid int,
  createdate datetime default getdate(),
  docname nvarchar(200),
  contentsize nvarchar(50),
  ext nvarchar(20),
  intro nvarchar(max),
  path nvarchar(500),
  categoryname nvarchar(100),
  docorder int default 0,
  click int default 0,
  username nvarchar(50),
  catid int
)
GO
create table portal_documentscat (
  id int identity(1,1) primary key,
  moduleid int,
  catname nvarchar(100),
  uid int default 0,
  orderid int default 0,
  opusername nvarchar(50)
)
GO
create table portal_photoes (
  itemid int identity(1,1) primary key,
  uid int,
  username nvarchar(50),
  title nvarchar(200),
  thumpath nvarchar(500),
  picpath nvarchar(500),
  ispass int default 0,
  catid int,
  istop int default 0,
  groupid int default 0,
  description nvarchar(500),
  url nvarchar(500),
  createdate datetime default getdate(),
  intro nvarchar(max),
  hidden int default 0,
  moduleid int,
  click int default 0
)
GO
create table portal_photocategory (
  catid int identity(1,1) primary key,
  moduleid int,
  catname nvarchar(100),
  uid int,
  username nvarchar(50),
  orderid int default 0
)
GO
create table portal_messages (
  itemid int identity(1,1) primary key,
  pid int default 0,
  catid int,
  title nvarchar(200),
  contents nvarchar(max),
  adddate datetime,
  replydate datetime,
  username nvarchar(50),
  tel nvarchar(50),
  email nvarchar(100),
  ip nvarchar(50),
  reply int default 0,
  ispass int default 0,
  isdeleted int default 0,
  isclose int default 0
)
GO
create table portal_messagecat (
  id int identity(1,1) primary key,
  catname nvarchar(100),
  orderid int default 0,
  sendto nvarchar(200),
  needaudit int default 0
)
GO
create table portal_job (
  itemid int identity(1,1) primary key,
  catid int,
  moduleid int,
  uid int,
  username nvarchar(50),
  createdate datetime default getdate(),
  jobtitle nvarchar(200),
  workplace nvarchar(200),
  dept nvarchar(100),
  showlong datetime,
  hidden int default 0,
  intro nvarchar(max),
  contactname nvarchar(50),
  email nvarchar(100),
  tel nvarchar(50)
)
GO
create table portal_jobcat (
  id int identity(1,1) primary key,
  moduleid int,
  catname nvarchar(100),
  orderid int default 0
)
GO
create table Portal_Links (
  itemid int identity(1,1) primary key,
  moduleid int,
  uid int,
  createdate datetime default getdate(),
  title nvarchar(200),
  url nvarchar(500),
  vieworder int default 0,
  logo nvarchar(500),
  target nvarchar(50),
  username nvarchar(50)
)
GO
create table portal_html (
  id int identity(1,1) primary key,
  moduleid int,
  html nvarchar(max),
  uid int,
  username nvarchar(50),
  createdate datetime default getdate(),
  isservercode int default 0,
  isdeleted int default 0
)
GO
create table portal_iframe (
  id int identity(1,1) primary key,
  moduleid int,
  framesrc nvarchar(500),
  frmwidth int default 0,
  frmheight int default 0,
  uid int,
  username nvarchar(50),
  createdate datetime default getdate()
)
GO
create table portal_rss (
  id int identity(1,1) primary key,
  moduleid int,
  rssurl nvarchar(500),
  cachetime int default 0,
  number int default 0,
  uid int,
  showintro int default 0,
  showdate int default 0,
  createdate datetime default getdate(),
  username nvarchar(50),
  proxyusername nvarchar(50),
  proxypassword nvarchar(50),
  isuseproxy int default 0,
  port int default 0,
  ip nvarchar(50)
)
GO
create table portal_singlepage (
  itemid int identity(1,1) primary key,
  moduleid int,
  uid int,
  catname nvarchar(100),
  contents nvarchar(max),
  createdate datetime default getdate(),
  username nvarchar(50),
  orderid int default 0
)
GO
create table portal_pagescontents (
  id int identity(1,1) primary key,
  moduleid int,
  treeid int,
  title nvarchar(200),
  contents nvarchar(max),
  isshowtitle int default 1,
  orderid int default 0,
  isdeleted int default 0
)
GO
create table portal_pagedoc (
  id int identity(1,1) primary key,
  username nvarchar(200),
  docs varbinary(max),
  filename nvarchar(200),
  ext nvarchar(200),
  length int default 0,
  contentType nvarchar(200),
  size float,
  murl nvarchar(500),
  isdelete int default 0,
  treeid int,
  mid int,
  uid int,
  guid uniqueidentifier default newid(),
  createdate datetime default getdate(),
  ispass int default 0,
  click int default 0
)
GO
create table portal_pageimage (
  id int identity(1,1) primary key,
  username nvarchar(200),
  uid int,
  imagedata varbinary(max),
  imagethumdata varbinary(max),
  filename nvarchar(200),
  ext nvarchar(200),
  length int default 0,
  contentType nvarchar(200),
  size float,
  isdelete int default 0,
  treeid int,
  mid int,
  guid uniqueidentifier default newid(),
  createdate datetime default getdate()
)
GO
create table portal_pageform (
  id int identity(1,1) primary key,
  treeid int,
  mid int,
  uid int,
  username nvarchar(50),
  title nvarchar(200),
  intro nvarchar(max),
  titleimg nvarchar(500) default N'',
  titlelink nvarchar(500),
  ispass int default 0,
  isdelete int default 0,
  createdate datetime default getdate()
)
GO
create table Portal_page_audit_log (
  id int identity(1,1) primary key,
  itemid int,
  treeid int,
  opusername nvarchar(50),
  contents nvarchar(max),
  result nvarchar(50),
  ip nvarchar(50),
  fromid int,
  toid int,
  isprocess int default 0,
  isread int default 0,
  createdate datetime default getdate()
)
GO
create table process_lists (
  id int identity(1,1) primary key,
  listid int,
  opusername nvarchar(50),
  opdate datetime default getdate(),
  reason nvarchar(500),
  optype nvarchar(50)
)
GO
create table portal_mycustom (
  id int identity(1,1) primary key,
  myid int,
  url nvarchar(500),
  name nvarchar(100)
)
GO
create table extdata_rss_cache (
  title nvarchar(500),
  link nvarchar(500)
)
GO
create table portal_votetitle (
  itemid int identity(1,1) primary key,
  moduleid int,
  subject nvarchar(500),
  createdate datetime default getdate(),
  uid int,
  username nvarchar(50),
  expiredate datetime,
  Isdisplayresult int default 1,
  optiontype int default 0
)
GO
create table portal_votequestions (
  id int identity(1,1) primary key,
  question nvarchar(500),
  tid int,
  ps int default 0
)
GO
create table portal_forums_menubig (
  bigid int identity(1,1) primary key,
  menuname nvarchar(100),
  intro nvarchar(500),
  orderid int default 0
)
GO
create table portal_forums_menusmall (
  smallid int identity(1,1) primary key,
  imgurl nvarchar(500),
  menuname nvarchar(100),
  description nvarchar(500),
  borderids nvarchar(200),
  bordernames nvarchar(500),
  orderid int default 0,
  isshow int default 1,
  bigid int,
  style nvarchar(500),
  totalsubject int default 0,
  totalreply int default 0,
  lastreplyuid int,
  lastreplyname nvarchar(50),
  lastreplydate datetime,
  lastpost nvarchar(200),
  lastpostid int
)
GO
create table portal_forums_post (
  id int identity(1,1) primary key,
  posttype int default 0,
  hearttype nvarchar(10),
  title nvarchar(200),
  contents nvarchar(max),
  smallid int,
  senderid int,
  senderusername nvarchar(50),
  createdate datetime default getdate(),
  lastreplyuserid int,
  lastreplyusername nvarchar(50),
  lastreplydate datetime,
  replycount int default 0,
  click int default 0,
  style nvarchar(500),
  islock int default 0
)
GO
create table portal_forums_reply (
  replyid int identity(1,1) primary key,
  title nvarchar(200),
  contents nvarchar(max),
  replyuid int,
  replyusername nvarchar(50),
  replydate datetime,
  postid int
)
GO
create table portal_forums_pid (
  pid int,
  smallid int,
  createdate datetime default getdate()
)
GO
create table survery_defineactive (
  id int identity(1,1) primary key,
  title nvarchar(500),
  intro nvarchar(max),
  uid int,
  username nvarchar(50),
  begintime datetime,
  endtime datetime,
  allowmultivote int default 0,
  treeid int,
  showinmyform int default 0,
  classname nvarchar(100),
  prefix nvarchar(50),
  clientfun nvarchar(max),
  serverfun nvarchar(max),
  ispublic int default 0,
  ispublicresult int default 0
)
GO
create table survery_subjects (
  autoid int identity(1,1) primary key,
  id int,
  activeid int,
  subject nvarchar(500),
  types nvarchar(50),
  typesname nvarchar(50),
  mustfilled int default 0,
  issinglerow int default 0,
  col int default 0,
  bad nvarchar(50),
  mid nvarchar(50),
  good nvarchar(50),
  coin int default 0
)
GO
create table survery_options (
  itemid int identity(1,1) primary key,
  id int,
  activeid int,
  item nvarchar(200)
)
GO
create table survery_lists (
  id int identity(1,1) primary key,
  treeid int,
  uid int,
  activeid int,
  username nvarchar(50),
  dept nvarchar(100),
  email nvarchar(100),
  mobile nvarchar(50),
  ctrl1 nvarchar(max),
  ctrl2 nvarchar(max),
  ctrl3 nvarchar(max),
  ctrl4 nvarchar(max),
  ctrl5 nvarchar(max),
  ctrl6 nvarchar(max),
  ctrl7 nvarchar(max),
  ctrl8 nvarchar(max),
  ctrl9 nvarchar(max),
  ctrl10 nvarchar(max),
  ctrl11 nvarchar(max),
  ctrl12 nvarchar(max),
  ctrl13 nvarchar(max),
  ctrl14 nvarchar(max),
  ctrl15 nvarchar(max),
  ctrl16 nvarchar(max),
  ctrl17 nvarchar(max),
  ctrl18 nvarchar(max),
  ctrl19 nvarchar(max),
  ctrl20 nvarchar(max),
  ctrl21 nvarchar(max),
  ctrl22 nvarchar(max),
  ctrl23 nvarchar(max),
  ctrl24 nvarchar(max),
  ctrl25 nvarchar(max),
  ctrl26 nvarchar(max),
  ctrl27 nvarchar(max),
  ctrl28 nvarchar(max),
  ctrl29 nvarchar(max),
  ctrl30 nvarchar(max),
  orderno nvarchar(50),
  createdate datetime default getdate(),
  isdelete int default 0,
  isfull int default 0,
  process int default 0,
  auditstatus int default 0,
  ispass int default 0
)
GO
create table users_users (
  uid int identity(1,1) primary key,
  username nvarchar(50),
  password nvarchar(100),
  displayname nvarchar(50),
  StaffCode nvarchar(50),
  Department nvarchar(100),
  email nvarchar(100),
  Tel nvarchar(50),
  fax nvarchar(50),
  office nvarchar(100),
  Title nvarchar(100),
  sex nvarchar(10),
  Company nvarchar(100),
  intro nvarchar(max),
  avtor nvarchar(500),
  issec int default 0,
  ismgr int default 0,
  isstaff int default 0,
  forumpostcount int default 0,
  forumreplycount int default 0
)
GO
create table users_dept (
  id int identity(1,1) primary key,
  catname nvarchar(100),
  orderid int default 0
)
GO
create table users_roles (
  id int identity(1,1) primary key,
  rolename nvarchar(50)
)
GO
create table users_usersinroles (
  id int identity(1,1) primary key,
  uid int,
  rolename nvarchar(50)
)
GO
create table users_getpwd (
  id int identity(1,1) primary key,
  uid int,
  code nvarchar(100),
  createdate datetime default getdate()
)
GO
create view v_modules as
select m.*, d.friendlyname, d.sourcefile, d.cachetime from portal_modules m inner join portal_moduledefinitions d on m.moduledefid=d.moduledefid
GO
create view v_news as
select n.*, c.catname, m.tabid from portal_news n inner join portal_newscategory c on n.catid=c.catid left join portal_modules m on n.moduleid=m.moduleid
GO
create view v_Announcements as
select a.*, c.catname, m.tabid from Portal_Announcements a inner join Portal_Announcementscat c on a.catid=c.id left join portal_modules m on a.moduleid=m.moduleid
GO
create view v_announcedept as
select distinct releasedepartment from Portal_Announcements
GO
create view v_documents as
select d.*, c.catname, m.tabid from Portal_Documents d inner join portal_documentscat c on d.catid=c.id left join portal_modules m on d.moduleid=m.moduleid
GO
create view v_photoes as
select p.itemid, p.uid, p.username, p.title, p.thumpath, p.picpath, p.ispass, p.catid, p.istop, p.groupid, p.description, p.url, p.createdate, p.intro, p.hidden, p.click, c.moduleid, c.catname, m.tabid from portal_photoes p inner join portal_photocategory c on p.catid=c.catid left join portal_modules m on c.moduleid=m.moduleid
GO
create view v_pagevote as
select l.*, a.title from survery_lists l inner join survery_defineactive a on l.activeid=a.id
GO
create view v_portalpage as
select id, treeid, N'survery_lists' as tablename from survery_lists
GO
create view v_forums_post as
select p.*, s.bigid, s.menuname as smallmenuname from portal_forums_post p inner join portal_forums_menusmall s on p.smallid=s.smallid
GO
create view v_forums_nav as
select s.smallid, s.bigid, b.menuname as bigmenuname, s.menuname as smallmenuname, b.menuname as bigname, s.menuname as smallname from portal_forums_menusmall s inner join portal_forums_menubig b on s.bigid=b.bigid
GO
create view v_forums_menubig as
select bigid, menuname as bigmenuname, intro, orderid as bigorderid from portal_forums_menubig
GO
create view v_forums_menu as
select s.smallid, s.bigid, s.isshow, s.menuname as smallmenuname, s.description, s.orderid as smallorderid, s.borderids, s.bordernames, s.imgurl, s.style, s.totalsubject, s.totalreply, s.lastreplyuid, s.lastreplyname, s.lastreplydate, s.lastpost, s.lastpostid, b.menuname as bigmenuname, b.intro, b.orderid as bigorderid from portal_forums_menusmall s left join portal_forums_menubig b on s.bigid=b.bigid
GO
create view v_forumsshort as
select p.id, p.title, p.createdate, p.lastreplydate, p.click, p.smallid, s.menuname from portal_forums_post p inner join portal_forums_menusmall s on p.smallid=s.smallid
GO
insert into users_roles (rolename) values (N'administrators')
GO
insert into users_roles (rolename) values (N'powerusers')
GO
insert into users_roles (rolename) values (N'audit')
GO
insert into users_roles (rolename) values (N'poweruser')
GO
insert into users_roles (rolename) values (N'Everyone')
GO
insert into users_roles (rolename) values (N'Authenticated')
GO
insert into users_dept (catname,orderid) values (N'办公室',1)
GO
insert into users_dept (catname,orderid) values (N'技术部',2)
GO
insert into users_users (username,password,displayname,department,email,issec,ismgr,isstaff) values (N'admin',N'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C',N'管理员',N'办公室',N'admin@localhost',0,0,0)
GO
insert into users_usersinroles (uid,rolename) values (1,N'administrators')
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (1,N'HTML模块',N'htmlmodule.ascx',N'HTML模块模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (2,N'新闻',N'News.ascx',N'新闻模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (3,N'通知公告',N'Announcements.ascx',N'通知公告模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (4,N'文档',N'Document.ascx',N'文档模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (5,N'招聘',N'JobModule.ascx',N'招聘模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (6,N'图片',N'PhotoModule.ascx',N'图片模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (7,N'单页',N'SinglePage.ascx',N'单页模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (8,N'RSS',N'RssModule.ascx',N'RSS模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (9,N'投票',N'VoteModule.ascx',N'投票模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (10,N'框架',N'FrameModule.ascx',N'框架模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (11,N'链接',N'Links.ascx',N'链接模块',0)
GO
insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values (12,N'留言',N'Messages.ascx',N'留言模块',0)
GO
insert into Portal_Tabs (tabname,accessroles,taborder,istop,url,target,rewritename) values (N'首页',N'Everyone',1,1,N'',N'_self',N'')
GO
insert into Portal_Tabs (tabname,accessroles,taborder,istop,url,target,rewritename) values (N'新闻中心',N'Everyone',2,1,N'',N'_self',N'')
GO
insert into Portal_Tabs (tabname,accessroles,taborder,istop,url,target,rewritename) values (N'通知公告',N'Everyone',3,1,N'',N'_self',N'')
GO
insert into Portal_Tabs (tabname,accessroles,taborder,istop,url,target,rewritename) values (N'人才招聘',N'Everyone',4,1,N'',N'_self',N'')
GO
insert into Portal_Tabs (tabname,accessroles,taborder,istop,url,target,rewritename) values (N'留言板',N'Everyone',5,1,N'',N'_self',N'')
GO
insert into Portal_Tabs (tabname,accessroles,taborder,istop,url,target,rewritename) values (N'关于我们',N'Everyone',6,1,N'',N'_self',N'')
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (1,N'group',N'Everyone',N'tab',0)
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (2,N'group',N'Everyone',N'tab',0)
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (3,N'group',N'Everyone',N'tab',0)
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (4,N'group',N'Everyone',N'tab',0)
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (5,N'group',N'Everyone',N'tab',0)
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (6,N'group',N'Everyone',N'tab',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'欢迎',N'',1,N'ContentPanel',10,1,1,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'网上调查',N'',9,N'RightPanel',10,2,1,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'快速链接',N'',11,N'RightPanel',10,3,1,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'新闻中心',N'',2,N'ContentPanel',10,4,2,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'通知公告',N'',3,N'ContentPanel',10,5,3,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'人才招聘',N'',5,N'ContentPanel',10,6,4,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'留言板',N'',12,N'ContentPanel',10,7,5,0,0,N'',0)
GO
insert into portal_modules (modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand) values (N'关于我们',N'',7,N'ContentPanel',10,8,6,0,0,N'',0)
GO
insert into portal_html (moduleid,html,uid,username,createdate,isservercode) values (1,N'<h3>欢迎访问企业门户</h3><p>这里发布公司新闻、通知公告、招聘信息，并提供留言板与员工论坛。</p>',1,N'admin','2016-05-10 09:00:00',0)
GO
insert into portal_votetitle (moduleid,subject,createdate,uid,username,expiredate,Isdisplayresult,optiontype) values (2,N'您最常访问门户的哪个栏目？','2016-05-10 09:00:00',1,N'admin','2030-12-31 00:00:00',1,0)
GO
insert into portal_votequestions (question,tid,ps) values (N'新闻中心',1,5)
GO
insert into portal_votequestions (question,tid,ps) values (N'通知公告',1,3)
GO
insert into portal_votequestions (question,tid,ps) values (N'人才招聘',1,2)
GO
insert into portal_votequestions (question,tid,ps) values (N'留言板',1,1)
GO
insert into Portal_Links (moduleid,uid,createdate,title,url,vieworder,logo,target,username) values (3,1,'2016-05-10 09:00:00',N'网站首页',N'/',1,N'',N'_self',N'admin')
GO
insert into Portal_Links (moduleid,uid,createdate,title,url,vieworder,logo,target,username) values (3,1,'2016-05-10 09:00:00',N'留言板',N'/portal/default.aspx?tabid=5',2,N'',N'_self',N'admin')
GO
insert into Portal_Links (moduleid,uid,createdate,title,url,vieworder,logo,target,username) values (3,1,'2016-05-10 09:00:00',N'管理后台',N'/admin/default.aspx',3,N'',N'_blank',N'admin')
GO
insert into portal_newscategory (moduleid,catname,uid,username,orderid,opusername) values (4,N'公司新闻',1,N'admin',1,N'admin')
GO
insert into portal_newscategory (moduleid,catname,uid,username,orderid,opusername) values (4,N'行业动态',1,N'admin',2,N'admin')
GO
insert into portal_news (title,catid,moduleid,uid,username,intro,contents,url,titleimg,littletitle,source,author,adddate) values (N'公司门户正式上线',1,4,1,N'admin',N'企业门户今天正式上线运行。',N'<p>企业门户今天正式上线运行，欢迎各部门使用并提出意见。</p>',N'',N'',N'门户上线',N'办公室',N'管理员','2016-05-10 09:00:00')
GO
insert into portal_news (title,catid,moduleid,uid,username,intro,contents,url,titleimg,littletitle,source,author,adddate) values (N'技术部完成年度培训',1,4,1,N'admin',N'技术部组织了年度技术培训。',N'<p>技术部组织了为期两天的年度技术培训。</p>',N'',N'',N'年度培训',N'技术部',N'管理员','2016-05-11 10:00:00')
GO
insert into portal_news (title,catid,moduleid,uid,username,intro,contents,url,titleimg,littletitle,source,author,adddate) values (N'行业信息化发展报告发布',2,4,1,N'admin',N'年度行业信息化发展报告发布。',N'<p>年度行业信息化发展报告发布，企业门户建设成为重点。</p>',N'',N'',N'行业报告',N'网络',N'管理员','2016-05-12 11:00:00')
GO
insert into Portal_Announcementscat (moduleid,catname,orderid,opusername) values (5,N'公司通知',1,N'admin')
GO
insert into Portal_Announcements (moduleid,uid,createdate,title,intro,detail,releasedepartment,username,istop,catid) values (5,1,'2016-05-10 09:00:00',N'关于端午节放假安排的通知',N'端午节放假三天。',N'<p>6月9日至11日放假调休，共三天。</p>',N'办公室',N'admin',1,1)
GO
insert into portal_jobcat (moduleid,catname,orderid) values (6,N'技术类',1)
GO
insert into portal_job (catid,moduleid,uid,username,createdate,jobtitle,workplace,dept,showlong,hidden,intro,contactname,email,tel) values (1,6,1,N'admin','2016-05-10 09:00:00',N'软件工程师',N'上海',N'技术部','2030-12-31 00:00:00',0,N'<p>熟悉 C# 与 SQL Server，三年以上开发经验。</p>',N'人事部',N'hr@localhost',N'021-12345678')
GO
insert into portal_messagecat (catname,orderid,sendto,needaudit) values (N'咨询建议',1,N'admin',0)
GO
insert into portal_messagecat (catname,orderid,sendto,needaudit) values (N'意见反馈',2,N'admin',1)
GO
insert into portal_messages (pid,catid,title,contents,adddate,username,tel,email,ip,reply,ispass) values (0,1,N'门户什么时候开通手机版？',N'希望能在手机上查看通知。','2016-05-10 09:00:00',N'张三',N'13800000001',N'zhangsan@localhost',N'127.0.0.1',1,1)
GO
insert into portal_messages (pid,catid,title,contents,adddate,username,tel,email,ip,reply,ispass) values (0,1,N'如何修改个人资料？',N'在哪里修改我的电话和邮箱？','2016-05-11 09:00:00',N'李四',N'13800000002',N'lisi@localhost',N'127.0.0.1',0,1)
GO
insert into portal_messages (pid,catid,title,contents,adddate,username,tel,email,ip,reply,ispass) values (0,2,N'建议增加文档分类',N'希望文档中心按部门分类。','2016-05-12 09:00:00',N'王五',N'13800000003',N'wangwu@localhost',N'127.0.0.1',0,1)
GO
insert into portal_messages (pid,catid,title,contents,adddate,username,tel,email,ip,reply,ispass) values (0,2,N'食堂菜品建议',N'希望食堂增加面食。','2016-05-13 09:00:00',N'赵六',N'13800000004',N'zhaoliu@localhost',N'127.0.0.1',0,0)
GO
insert into portal_messages (pid,username,replydate,contents) values (1,N'管理员','2016-05-10 15:00:00',N'手机版正在开发中，敬请期待。')
GO
insert into portal_singlepage (moduleid,uid,catname,contents,createdate,username,orderid) values (8,1,N'公司简介',N'<p>本公司专注于企业信息化服务。</p>','2016-05-10 09:00:00',N'admin',1)
GO
insert into portal_singlepage (moduleid,uid,catname,contents,createdate,username,orderid) values (8,1,N'联系我们',N'<p>电话：021-12345678　邮箱：portal@localhost</p>','2016-05-10 09:00:00',N'admin',2)
GO
insert into portal_forums_menubig (menuname,intro,orderid) values (N'综合讨论区',N'员工交流',1)
GO
insert into portal_forums_menusmall (imgurl,menuname,description,borderids,bordernames,orderid,isshow,bigid,style) values (N'',N'新手上路',N'论坛使用帮助',N'',N'admin',1,1,1,N'')
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (1,N'',N'admin',N'board',0)
GO
insert into portal_tabsecurity (tabid,attribute,name,sectype,roletype) values (1,N'group',N'Everyone',N'forum',0)
GO
insert into portal_pages (pagename,parentid,orderid,note,types,moduleid,tabid,path,pageurl,needaudit,ispublic) values (N'公司介绍',0,1,N'',N'pages',8,6,N'.1.',N'',0,1)
GO
insert into portal_pages (pagename,parentid,orderid,note,types,moduleid,tabid,path,pageurl,needaudit,ispublic) values (N'资料下载',0,2,N'',N'pagedoc',8,6,N'.2.',N'',0,1)
GO
insert into portal_pages (pagename,parentid,orderid,note,types,moduleid,tabid,path,pageurl,needaudit,ispublic) values (N'员工风采',0,3,N'',N'pageform',8,6,N'.3.',N'',0,1)
GO
insert into portal_pages (pagename,parentid,orderid,note,types,moduleid,tabid,path,pageurl,needaudit,ispublic) values (N'请假申请',0,4,N'',N'pagevote',8,6,N'.4.',N'',0,1)
GO
insert into portal_pagescontents (moduleid,treeid,title,contents,isshowtitle,orderid,isdeleted) values (8,1,N'公司介绍',N'<p>公司成立于2006年，专注于企业信息化服务。</p>',1,1,0)
GO
insert into portal_pageform (treeid,mid,uid,username,title,intro,ispass,isdelete) values (3,8,1,N'admin',N'年会合影',N'公司年会留念。',1,0)
GO
insert into portal_pageform (treeid,mid,uid,username,title,intro,ispass,isdelete) values (3,8,1,N'admin',N'春游照片',N'春季踏青活动。',1,1)
GO
insert into portal_pageimage (username,uid,filename,ext,length,contentType,size,isdelete,treeid,mid) values (N'admin',1,N'旧海报.jpg',N'jpg',0,N'image/jpeg',0,1,2,8)
GO
insert into survery_defineactive (title,intro,uid,username,begintime,endtime,treeid,ispublic) values (N'请假申请单',N'',1,N'admin','1900-01-01','1900-01-01',4,1)
GO
insert into survery_lists (treeid,uid,activeid,username,ctrl1,orderno,isdelete) values (4,1,1,N'admin',N'年假三天',N'QJ0001',0)
GO
insert into survery_lists (treeid,uid,activeid,username,ctrl1,orderno,isdelete) values (4,1,1,N'admin',N'病假一天',N'QJ0002',1)
GO

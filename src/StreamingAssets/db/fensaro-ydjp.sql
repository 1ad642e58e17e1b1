-- The content database fensaro-ydjp.db, made from this text:
--   python3 -c "import sqlite3,sys; c=sqlite3.connect(sys.argv[2]); c.executescript(open(sys.argv[1],encoding='utf-8').read()); c.commit()" fensaro-ydjp.sql fensaro-ydjp.db
-- (in src/StreamingAssets/db, after removing the old .db). Every table and column the code reads or
-- writes; rows only for the ids the code names (YD0101047, DA0100001, GXBZ0002, GXJG0001, MXST101F,
-- PSJFB001, QUYU0000), an ACU view (JLSX0001) and the few parts those views show.

-- Views (ModelControll.ChangeView). submodelList: model name -> state index; secondLoad: prefabs to load.
-- layer_list: each rm_list button's first layer; rm_layerlist_list: their layers.
CREATE TABLE ydjp_noun (nounNo TEXT PRIMARY KEY, camera_params TEXT, camParentRot TEXT, camParentPos TEXT,
  nounName TEXT, rm_list TEXT, layer_list TEXT, rm_layerlist_list TEXT, rm_repeat TEXT, collection_b TEXT,
  nounType TEXT, submodelList TEXT, cameraDistance TEXT, secondLoad TEXT, sceneType TEXT);
INSERT INTO ydjp_noun VALUES
 ('YD0101047', '', '', '', '运动系统', '1,2', '1,2', '(1):(1,2,3)', '', '', '',
  '{"HuanZhuiC1":1,"ShuZhuiC2":1,"JingZhuiC3":1,"Di1LeiGu_R":1,"SanJiaoJi_R_01":1,"XiongDaJi_R_01":1,"XieFangJi_R_01":1,"QianXieJiaoJi_R":1,"SanJiaoJi_R_02":0,"XiongDaJi_R_02":0,"XieFangJi_R_02":0}',
  '', '', 'MODELS'),
 ('DA0100001', '', '', '', '肩关节前屈', '2', '', '', '', '', '',
  '{"jirou_rig_SanJiaoJi_R_01":1,"jirou_rig_SanJiaoJi_R_03":1,"jirou_rig_XiongDaJi_R_01":1}', '', 'DA0100001', 'MUSCLE_ANIMATION'),
 ('GXBZ0002', '', '', '', '骨性标志', '1', '', '', '', '', '',
  '{"HuanZhuiC1":1,"ShuZhuiC2":1,"JingZhuiC3":1}', '', 'skeletal_3', 'ALL_BONE_SIGN'),
 ('GXJG0001', '', '', '', '骨性结构', '1', '', '', '', '', '',
  '{"HuanZhuiC1":1,"ShuZhuiC2":1,"JingZhuiC3":1}', '', 'skeletal_2', 'ALL_BONE_STRUCTRURE'),
 ('QZDZL001', '', '', '', '肌肉起止点', '1,2', '', '', '', '', '',
  '{"HuanZhuiC1":1,"ShuZhuiC2":1,"JingZhuiC3":1,"SanJiaoJi_R_01":1}', '', 'skeletal_4', 'ALL_START_STOP'),
 ('MXST101F', '', '', '', '颈部骨骼', '1', '', '', '', '', '',
  '{"HuanZhuiC1":1,"ShuZhuiC2":1,"JingZhuiC3":1,"Di1LeiGu_R":1}', '', '', 'MODELS'),
 ('PSJFB001', '', '', '', '皮神经分布', '3', '', '', '', '', '',
  '{"Di5JingShenJing_L":1}', '', '', 'PSJ'),
 ('QUYU0000', '', '', '', '疼痛区域', '2', '', '', '', '', '',
  '{"SanJiaoJi_R_01":1,"XieFangJi_R_01":1}', '', '', 'CFD'),
 ('JLSX0001', '', '', '', '经络循行', '1,2', '', '', '', '', '',
  '{"HuanZhuiC1":1,"ShuZhuiC2":1,"JingZhuiC3":1,"SanJiaoJi_R_01":1}', '', '', 'ACU');

-- Parts. right_menu_name is the category CheckModel lists by; partion_name the mini-map region.
CREATE TABLE ydjp_submodel (sm_name TEXT PRIMARY KEY, sm_ch_name TEXT, sm_en_name TEXT, sm_description TEXT,
  right_menu_name TEXT, layer INTEGER, partion_name TEXT, rm_id TEXT, position TEXT);
INSERT INTO ydjp_submodel VALUES
 ('HuanZhuiC1', '寰椎', 'Atlas', '第1颈椎，无椎体，由前弓、后弓和两侧块构成。', '骨骼', 1, 'neck', '1', '(0,0.3,0)'),
 ('ShuZhuiC2', '枢椎', 'Axis', '第2颈椎，椎体上有齿突。', '骨骼', 1, 'neck', '1', '(0,0.2,0)'),
 ('JingZhuiC3', '第3颈椎', 'Third cervical vertebra', '典型颈椎，横突有横突孔。', '骨骼', 1, 'neck', '1', '(0,0.1,0)'),
 ('Di1LeiGu_R', '第1肋骨(右)', 'First rib (right)', '最短最弯的肋骨。', '骨骼', 1, 'chest', '1', '(0.2,0,0)'),
 ('SanJiaoJi_R_01', '三角肌前部(右)', 'Deltoid, anterior part (right)', '使肩关节前屈和内旋。', '肌肉', 2, 'shoulder', '2', '(0.4,0,0.2)'),
 ('SanJiaoJi_R_03', '三角肌后部(右)', 'Deltoid, posterior part (right)', '使肩关节后伸和外旋。', '肌肉', 2, 'shoulder', '2', '(0.4,0,-0.2)'),
 ('XiongDaJi_R_01', '胸大肌锁骨部(右)', 'Pectoralis major, clavicular part (right)', '使肩关节前屈、内收。', '肌肉', 2, 'chest', '2', '(0.3,0,0.3)'),
 ('XieFangJi_R_01', '斜方肌上部(右)', 'Trapezius, descending part (right)', '上提肩胛骨。', '肌肉', 2, 'back', '2', '(0.2,0.2,-0.3)'),
 ('SanJiaoJi_R_02', '三角肌中部(右)', 'Deltoid, acromial part (right)', '使肩关节外展。', '肌肉', 2, 'shoulder', '2', '(0.45,0,0)'),
 ('XiongDaJi_R_02', '胸大肌胸肋部(右)', 'Pectoralis major, sternocostal part (right)', '使肩关节内收、内旋。', '肌肉', 2, 'chest', '2', '(0.3,-0.1,0.3)'),
 ('XiongDaJi_R_03', '胸大肌腹部(右)', 'Pectoralis major, abdominal part (right)', '使肩关节内收、后伸。', '肌肉', 2, 'chest', '2', '(0.3,-0.2,0.3)'),
 ('XieFangJi_R_02', '斜方肌中部(右)', 'Trapezius, transverse part (right)', '使肩胛骨后缩。', '肌肉', 2, 'back', '2', '(0.2,0.1,-0.3)'),
 ('XieFangJi_R_03', '斜方肌下部(右)', 'Trapezius, ascending part (right)', '使肩胛骨下降。', '肌肉', 2, 'back', '2', '(0.2,0,-0.3)'),
 ('QianXieJiaoJi_R', '前斜角肌(右)', 'Scalenus anterior (right)', '上提第1肋，使颈侧屈。', '肌肉', 1, 'neck', '2', '(0.2,0.3,0.1)'),
 ('Di5JingShenJing_L', '第5颈神经(左)', 'Fifth cervical nerve (left)', '参与组成臂丛。', '神经', 1, 'neck', '3', '(-0.2,0.3,0)');

-- Right layer menu: rm_id = button index (0-5), one row per layer.
CREATE TABLE ydjp_RightMenuData (id INTEGER PRIMARY KEY, rm_id INTEGER, layer_no INTEGER, model_list TEXT, rm_name TEXT);
INSERT INTO ydjp_RightMenuData VALUES
 (1, 1, 1, 'HuanZhuiC1,ShuZhuiC2,JingZhuiC3,Di1LeiGu_R', '骨骼'),
 (2, 2, 1, 'QianXieJiaoJi_R', '肌肉'),
 (3, 2, 2, 'SanJiaoJi_R_01,SanJiaoJi_R_03,XiongDaJi_R_01,XieFangJi_R_01', '肌肉'),
 (4, 3, 1, 'Di5JingShenJing_L', '神经'),
 (5, 2, 3, 'SanJiaoJi_R_02,XiongDaJi_R_02,XieFangJi_R_02', '肌肉'),
 (6, 0, 1, '', '皮肤');

-- Muscle animations (TimeLineController, ResAnimationImpl). am_start_text/am_end_text: "frame#value";
-- *_rn_list: "label#index#model" joined by ','.
CREATE TABLE ydjp_animation (am_id INTEGER PRIMARY KEY, am_no TEXT, am_ch_name TEXT, am_start_text TEXT,
  am_end_text TEXT, am_type_text TEXT, camera_params_L TEXT, camera_params_R TEXT, description TEXT,
  yuandong_list TEXT, xietong_list TEXT, jiekang_list TEXT, yuandong_color TEXT, xietong_color TEXT,
  jiekang_color TEXT, range TEXT, yundongguanjie TEXT, url TEXT, yuandong_rn_list TEXT, xietong_rn_list TEXT,
  jiekang_rn_list TEXT);
INSERT INTO ydjp_animation VALUES
 (1, 'DA0100001', '肩关节前屈', '0#0', '2#90', 'angle', '', '', '三角肌前部为原动肌，胸大肌锁骨部协同，三角肌后部拮抗。',
  'SanJiaoJi_R_01', 'XiongDaJi_R_01', 'SanJiaoJi_R_03', '#FF0000', '#FFFF00', '#0000FF', '0°-180°', '肩关节', '',
  '三角肌前部(右)#0#SanJiaoJi_R_01', '胸大肌锁骨部(右)#0#XiongDaJi_R_01', '三角肌后部(右)#0#SanJiaoJi_R_03');

-- Bone landmarks (BZ) and structures (JG). r, g, b: mask colour (0-255) picked at the texture.
CREATE TABLE ydjp_bzjg (id INTEGER PRIMARY KEY, sm_name TEXT, sm_ch_name TEXT, sm_en_name TEXT, model_no TEXT,
  r TEXT, g TEXT, b TEXT, type TEXT, description TEXT, camera_params TEXT, high_r TEXT, high_g TEXT, high_b TEXT);
INSERT INTO ydjp_bzjg VALUES
 (1, 'HuanZhuiC1_QianJieJie', '寰椎前结节', 'Anterior tubercle of atlas', 'HuanZhuiC1', '51', '102', '153', 'BZ',
  '寰椎前弓前面正中的小隆起。',
  '{"camera_pos":{"x":0,"y":0,"z":-3},"camera_parent_rot":{"x":0,"y":0,"z":0},"camera_parent_pos":{"x":0,"y":1.5,"z":0}}',
  '1', '0', '0'),
 (2, 'JingZhuiC3_HengTuKong', '第3颈椎横突孔', 'Foramen transversarium of C3', 'JingZhuiC3', '153', '51', '102', 'JG',
  '横突上的孔，有椎动脉通过。',
  '{"camera_pos":{"x":0,"y":0,"z":-3},"camera_parent_rot":{"x":0,"y":90,"z":0},"camera_parent_pos":{"x":0,"y":1.4,"z":0}}',
  '0', '1', '0');

-- Muscle origin (q*) and insertion (z*) mask colours (0-255).
CREATE TABLE ydjp_rgb (qr TEXT, qg TEXT, qb TEXT, zr TEXT, zg TEXT, zb TEXT, ch_name TEXT, en_name TEXT,
  start_desc TEXT, stop_desc TEXT, mod_name TEXT);
INSERT INTO ydjp_rgb VALUES
 ('204', '26', '26', '26', '26', '204', '三角肌前部(右)', 'Deltoid, anterior part (right)', '锁骨外侧1/3', '肱骨三角肌粗隆', 'SanJiaoJi_R_01');

CREATE TABLE StartStopTex (bone_name TEXT, main_tex TEXT, mask_tex TEXT);
INSERT INTO StartStopTex VALUES ('HuanZhuiC1', 'HuanZhuiC1_main', 'HuanZhuiC1_mask');

-- Groups of an ACU view: group_no = nounNo; id 1 shows menu picture 0.
CREATE TABLE acu_group (id TEXT PRIMARY KEY, group_no TEXT, group_name TEXT, noun_no TEXT, noun_name TEXT);
INSERT INTO acu_group VALUES ('1', 'JLSX0001', '手太阴肺经', '', ''), ('2', 'JLSX0001', '手阳明大肠经', '', '');

-- Trigger points of the CFD view; camera_params is written back by the key-B handler.
CREATE TABLE TriggerSubmodel (trigger_id TEXT PRIMARY KEY, en_name TEXT, ch_name TEXT, tenton_quyu TEXT,
  camera_params TEXT, trigger_no TEXT, noun_no TEXT, hide_muscle TEXT, height_muscle TEXT, hide_showsolo TEXT);
INSERT INTO TriggerSubmodel VALUES
 ('CFD020', 'Deltoid trigger point', '三角肌触发点', 'TongQu20',
  '{"camera_pos":{"x":0,"y":0,"z":-4},"camera_parent_rot":{"x":0,"y":-60,"z":0},"camera_parent_pos":{"x":0,"y":1.3,"z":0}}',
  'ChuFaDian20', 'QUYU0000', '', 'SanJiaoJi_R_01', '');

CREATE TABLE skin (cn_name TEXT, name TEXT, cfd TEXT);
INSERT INTO skin VALUES ('皮肤', 'skin', 'ChuFaDian20');

-- Bookmarks kept locally (BookMarkManager); filled from the server.
CREATE TABLE ydjp_bookmark (id TEXT, mb_id TEXT, add_time TEXT PRIMARY KEY, name TEXT, icon TEXT, appid TEXT,
  mark TEXT, first TEXT, type TEXT);

-- Info tabs of a part (ResRelationDaoImpl.QueryRelationBySmName): one tab per res_fy_name. content is
-- the text, video URL (or path on the back-end), am_no or model list; for SSP a JSON object, for NBZ/NJG a
-- JSON array of bone items.
-- videoList/animation rows use title and icon_url; gongxue/zhipei keep camera_params in icon_url.
CREATE TABLE ydjp_res_relation (id INTEGER PRIMARY KEY, sm_name TEXT, type TEXT, res_fy_name TEXT,
  res_fy_icon_url TEXT, select_icon_url TEXT, title TEXT, icon_url TEXT, content TEXT);
INSERT INTO ydjp_res_relation VALUES
 (1, 'SanJiaoJi_R_01', 'text', '释义', '', '', '', '', '三角肌前部起于锁骨外侧1/3，止于肱骨三角肌粗隆，使肩关节前屈和内旋。'),
 (2, 'SanJiaoJi_R_01', 'SSP', '起止点', '', '', '', '',
  '{"load_model_list":"SanJiaoJi_R_01","start_model":"","stop_model":"","camera_params":"{\"camera_pos\":{\"x\":0,\"y\":0,\"z\":-4},\"camera_parent_rot\":{\"x\":0,\"y\":-60,\"z\":0},\"camera_parent_pos\":{\"x\":0,\"y\":1.3,\"z\":0}}","mod_name":"SanJiaoJi_R_01","start_desc":"锁骨外侧1/3","stop_desc":"肱骨三角肌粗隆"}'),
 (3, 'SanJiaoJi_R_01', 'zhipei', '神经支配', '', '', '', '', 'SanJiaoJi_R_01,Di5JingShenJing_L'),
 (4, 'SanJiaoJi_R_01', 'animation', '肌肉动画', '', '', '肩关节前屈', '', 'DA0100001'),
 (5, 'HuanZhuiC1', 'text', '释义', '', '', '', '', '寰椎为第1颈椎，无椎体、棘突和关节突，由前弓、后弓和两侧块构成。'),
 (6, 'HuanZhuiC1', 'NBZ', '骨性标志', '', '', '', '',
  '[{"id":"1","sm_name":"HuanZhuiC1_QianJieJie","sm_ch_name":"寰椎前结节","sm_en_name":"Anterior tubercle of atlas","model_no":"HuanZhuiC1","r":"51","g":"102","b":"153","description":"寰椎前弓前面正中的小隆起。","camera_params":"{\"camera_pos\":{\"x\":0,\"y\":0,\"z\":-3},\"camera_parent_rot\":{\"x\":0,\"y\":0,\"z\":0},\"camera_parent_pos\":{\"x\":0,\"y\":1.5,\"z\":0}}","high_r":"1","high_g":"0","high_b":"0","type":"BZ","img_url":""}]'),
 (7, 'JingZhuiC3', 'NJG', '骨性结构', '', '', '', '',
  '[{"id":"2","sm_name":"JingZhuiC3_HengTuKong","sm_ch_name":"第3颈椎横突孔","sm_en_name":"Foramen transversarium of C3","model_no":"JingZhuiC3","r":"153","g":"51","b":"102","description":"横突上的孔，有椎动脉通过。","camera_params":"{\"camera_pos\":{\"x\":0,\"y\":0,\"z\":-3},\"camera_parent_rot\":{\"x\":0,\"y\":90,\"z\":0},\"camera_parent_pos\":{\"x\":0,\"y\":1.4,\"z\":0}}","high_r":"0","high_g":"1","high_b":"0","type":"JG","img_url":""}]'),
 (8, 'SanJiaoJi_R_01', 'video', '教学视频', '', '', '', '', 'files/lesson.mp4');

-- Model library (ResRelationDaoImpl.GetModelLibList): lib_type models/structs, grouped by title; app_id = nounNo.
CREATE TABLE ydjp_model_lib (id INTEGER PRIMARY KEY, lib_type TEXT, title TEXT, model_name TEXT, icon_url TEXT, app_id TEXT);
INSERT INTO ydjp_model_lib VALUES
 (1, 'models', '系统解剖', '运动系统', 'files/blank.png', 'YD0101047'),
 (2, 'models', '系统解剖', '皮神经分布', 'files/blank.png', 'PSJFB001'),
 (3, 'models', '局部解剖', '颈部骨骼', 'files/blank.png', 'MXST101F'),
 (4, 'structs', '骨骼', '骨性标志', 'files/blank.png', 'GXBZ0002'),
 (5, 'structs', '骨骼', '骨性结构', 'files/blank.png', 'GXJG0001'),
 (6, 'structs', '肌肉', '疼痛区域', 'files/blank.png', 'QUYU0000');

-- Model errors reported from CheckModel, kept locally (ResRelationDaoImpl.saveErrData).
CREATE TABLE ydjp_check_error (sm_name TEXT, remark TEXT, add_time TEXT);

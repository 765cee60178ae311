using System;

namespace WindowsFormsDSP.UserMessage
{
    //消息处理函数
    public interface IBaseMsg
    {
        /// <summary>
        /// This matches the UserBaseMsgEvent signature, so an implementation's MessageProcess can
        /// be bound to that delegate directly.
        /// </summary>
        int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg);
    }
    //消息枚举定义
    public enum MSG_TYPE : int
    {
        /// <summary>
        /// Null = 0 is default(MSG_TYPE). Later members number upward in declaration order, so
        /// inserting one renumbers everything after it.
        /// </summary>
        Null = 0,
        Language,           //切换语言
        FIND,               //查找
        MCUEN,              //mcu升级
        UPDATAUI,           //升级数据
        COPY,               //复制当前区块
        PAST,               //粘帖当前区块
        PAST_PEQ,           //粘帖指定PEQ                         
        PAST_REQUEST,       //应请求粘帖边际响应
        PAST_PEQPAGE,       //复制其他相应页面
        IMPORT,             //导入
        EXPORT,             //导出
        LOAD,               //调用
        STORE,              //保存
        REMOTE_Standby,     //发送休眠指令
        REMOTE_Sleep,       //发送关机指令
        Option,             //关闭选项栏
        OptionOpen,         //打开选项栏
        SOCKET_STOP,        //停止SCAN WiFi
        SCAN_START,         //开始搜索
        VIEW_SET_PARA,      //初始化跳入
        M_PACK,             //收到响应
        M_PACK_STRING,      //收到字符串数据
        M_DEBUG_STRING,     //收到调试字符串数据
        M_PRODUCT_ADD,      //增加产品
        M_PRODUCT_DEL,      //删除产品
        M_PRODUCT_SHOW,     //当前产品
        M_PRODUCT_IDENT,    //单产品识别数据发送
        M_PRODUCT_SELECT,   //选择当前产品
        M_WORK_ADD,         //工作台增加工程
        M_SCAN_DELING,      //删除当前扫描设备
        M_SCAN_DELTED,      //删除当前扫描设备
        M_SCAN_SETTING,     //编辑地址状态
        M_SCAN_CONSOLE,
        M_SCAN_ENDS,        //扫描完成
        LINK_GROUP,         //LINE页面组合不同处理
        PAGE_JUMP,          //根据模式跳转声道页面
        SCH_MODE,           //模式改变方式
        PEQ_REST,           //复位
        PEQ_GAIN,           //增益
        PEQ_AV__,           //均衡
        PEQ_MUTE,           //通道MUT静音
        PEQ_POLA,           //信号极性
        PEQ_DELY,           //延时
        PEQ_PASS,           //参数码
        PEQ_INDE,           //原始地址
        PEQ_FTEN,           //开启或关闭
        PEQ_FTCO,           //滤波器类型
        PEQ_FTF0,           //滤波器中心频率
        PEQ_FTQS,           //滤波器Q值
        PEQ_FTGA,           //滤波器增益
        PEQ_FTRC,           //滤波器阶数
        PEQ_WAVE,           //滤波器波形
        LMT_PARA,           //限幅器
        M_PM,               //监测出现数据
        M_ERROR,            //通讯超时错误协议更新提示
        PROD_NEW,           //工程新建文件弹出
        PROD_INIT,          //恢复出厂设置确认时间
        PROD_LINE,          //线性确认弹出
        PROD_PRESET,        //调用预设选项页面弹出
        SHOW_FIR_HN,        //显示头窗函数
        FactoryMode,        //进入工厂模式
    }
    //消息源定义，主要标识界面
    public enum MsgSource : int
    {
        /// <summary>
        /// Null = 0, so an unassigned MsgSource field reads as Null. The other members count up
        /// implicitly, and reordering them changes their integer values.
        /// </summary>
        Null = 0,
        Main,               //主界面
        Option,             //选项
        Scan,               //扫描界面
        Type,
        WORK,
        MANAGE,
        Link,
        DspMain,            //DSP界面
        General,            //通用界面
        Schme,              //方式界面
        GainDelay,          //增益延时界面
        Array,              //阵列界面
        Filtr,              //滤波器界面
        OnlyGain,           //单独增益
        OnlyDelay,          //单独延时
        IntEnvPEQ,          //内部混合滤波
        IntPrePEQ,          //内部前级输入
        IntMidPEQ,          //内部中级输入
        IntPstPEQ,          //内部后级输入
        OutPrePEQ,          //输出输入
        OutPutPEQ,          //输出终级
        Limit,              //限幅器
        GroupPEQ,           //直通滤波
        ViewSet,            //视窗参数
        ViewOption,         //选项
        FirSetting,         //FIR滤波器设置      
        Setting,
        PackDspd,
        PackDspp,
        Product
    }

    //消息代理
    public delegate int UserBaseMsgEvent(P2P p, MSG_TYPE cmd, BaseMessage msg);
}

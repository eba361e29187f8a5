/*
 * Defines the protocol codes used in the Frame namespace. EHead gives ushort header values, and
 * EDataType, EDir and EMac give byte codes for the data kind, the direction and the MAC or IP
 * action. Most members carry a Description attribute that holds a display label, so any lookup by
 * Description depends on those texts.
 */
using System.ComponentModel;

namespace XUtility.Audio.Frame
{
    /// <summary>
    /// Every header except None and RXAudioLineMLS ends in 0x5A in its low byte; RXAudioLineMLS is
    /// 0x805A.
    /// </summary>
    public enum EHead : ushort
    {
        [Description("未设置")]
        None = 0x0000,

        [Description("dalvaza")]
        Valbefen = 0x5AA5,

        [Description("日兴线阵485协议")]
        RXAudioLine485 = 0x5A5A,

        [Description("广沃线阵485协议")]
        GWAudioLine485 = 0x635A,

        [Description("中尚线阵485协议")]
        ZSAudioLine485 = 0x645A,

        [Description("日兴线阵BW33协议")]
        RXAudioLineBW33 = 0x655A,

        [Description("tellalix485协议")]
        RXAudioLineMLS = 0x805A,
    }

    /// <summary>
    /// Values are not in numeric order, and 0x07 is not used. BluetoothName (0x09) and Bluetooth
    /// (0x26) share one Description. Unused and the four members from 0x30 to 0x41 have no
    /// Description.
    /// </summary>
    public enum EDataType : byte
    {
        [Description("整机参数")]
        Device = 0x00,

        [Description("机器信息")]
        Information = 0x01,

        [Description("模式参数")]
        Mode = 0x02,

        [Description("读取电平")]
        Level = 0x03,

        Unused = 0x04,

        [Description("设置地址")]
        Mac = 0x05,

        [Description("默认整机参数")]
        DefaultDevice = 0x06,

        [Description("下载库")]
        DownloadLib = 0x08,

        [Description("蓝牙名称")]
        BluetoothName = 0x09,

        [Description("升级固件")]
        UpdateDevice = 0x80,

        [Description("噪声门")]
        Noise = 0x22,

        [Description("噪声门2")]
        Option2 = 0x24,

        [Description("Logo")]
        Logo = 0x25,

        [Description("蓝牙名称")]
        Bluetooth = 0x26,

        CardioidMode = 0x30,

        XoverMode = 0x31,

        FirEnabled = 0x40,

        FirData = 0x41,
    }

    public enum EDir : byte
    {
        [Description("设置")]
        Set = 0x00,

        [Description("读取")]
        Get = 0x01,

        [Description("响应")]
        ACK = 0x02,
    }

    /// <summary>
    /// These values overlap EDir's numbers, so a byte alone does not show which enum it belongs to.
    /// </summary>
    public enum EMac : byte
    {
        [Description("读MAC地址")]
        Get = 0x00,

        [Description("重置IP地址")]
        Reset = 0x01,

        [Description("设置IP地址")]
        Set = 0x02,

        [Description("保存配置")]
        Store = 0x03,
    }
}

/*
 * Mail list response: a page of Mail records with page and pageCount, each holding ids, title,
 * content, read and fetch flags as integers, a send_time integer and an Attachment.
 */
using System.Collections.Generic;
using System;
using SerData;

[Serializable]
public class EmailRes : GameResponseBase
{
    public EmailRes() { }

    public List<Mail> mails { get; set; }
    public int page { get; set; }

	/// <summary>
	/// 邮件总数
	/// </summary>
	/// <value>The page count.</value>
    public int pageCount { get; set; }
}

[Serializable]
public class ItemId
{
    public ItemId() { }
    /// <summary>
    /// item_id and count arrive as strings.
    /// </summary>
    public string item_id { get; set; }
    public string count { get; set; }
}

[Serializable]
public class Attachment
{
    public Attachment() { }
    public List<ItemId> items { get; set; }
    /// <summary>
    /// Nullable, so an absent amount is distinguishable from 0; read these through HasValue or a
    /// default.
    /// </summary>
    public int? gold { get; set; }
    public int? wine { get; set; }
    public int? gold_b2 { get; set; }
}

[Serializable]
public class Mail
{
    public Mail() { }
    public string mail_id { get; set; }
    public string receiver_id { get; set; }
    public string title { get; set; }
    public string content { get; set; }
    public Attachment attachment { get; set; }
    public int is_read { get; set; }
    public int is_fetch { get; set; }
    public int send_time { get; set; }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Net.Sockets;
using System.IO;

/// <summary>
/// Connects to Twitch chat over IRC, reads one server line per frame and sends queued chat lines at
/// most one every two seconds.
/// </summary>
public class TwitchChat : MonoBehaviour {
    public Viewers viewers;

    public UI ui;

    public string ircHost = "irc.chat.twitch.tv";

    public int ircPort = 6667;

    //TWITCH------------
    private string username = "";
    private string channel = "";
    private string oauth = "oauth:YOUR_OAUTH_TOKEN";
    private string chatPrefix = "";


    private Queue<string> sendMessageQueue;
    private TcpClient twitchClient;

    private bool twitchStarted = false; // отправная точка

    StreamReader reader; // читалка сообщений от сервера
    StreamWriter writer; // писалка сообщений на сервер

    DateTime lastMessageSent; // последнее отправленное сообщение

    public void TwitchStart(string username_, string channel_, string oauth_)
    {
        username = username_;
        channel = channel_;
        // UI passes this exact text when the own-token toggle is off; the built-in oauth field is
        // then kept.
        if (oauth_ != "It is not my oauth")
        {
            oauth = oauth_;
        }
        // A fresh queue on each start drops anything left unsent from the last session.
        sendMessageQueue = new Queue<string>();
        TwitchConnect();
    }

    public void TwitchOff()
    {
        // Clearing twitchStarted first makes Update stop using reader and writer, which are nulled
        // next.
        twitchStarted = false;
        twitchClient?.Close();
        twitchClient = null;
        reader = null;
        writer = null;
    }

    public bool GetActive()
    {
        return twitchStarted;
    }


    //отправка сообщения в игровом режиме
    private void SendTwitchMessage(string message, bool showGame = true)
    {
        if (showGame)
        {
            message = "StinkyCheese " + message;
        }
        sendMessageQueue.Enqueue(message);
    }

    //подключение к Twitch 
    private void TwitchConnect()
    {
        chatPrefix = String.Format(":{0}!{0}@{0}.tmi.twitch.tv PRIVMSG #{1} :", username, channel); // инициализация chatPrefix ID для отправки сообщений на стрим
        var connected = false;
        try
        {
            twitchClient = new TcpClient(ircHost, ircPort); //подключение к Twitch по адресу == порт для Twitch IRC             
            connected = true;
        }
        catch { }

        // If the TcpClient constructor threw, twitchStarted stays false, which the UI reads as a
        // failed connection.
        if (connected)
        {
            twitchStarted = true; // КОРНЕВАЯ ТОЧКА
            reader = new StreamReader(twitchClient.GetStream());//сообщения с сервера
            writer = new StreamWriter(twitchClient.GetStream());//сообщения на сервер
            writer.AutoFlush = true; // Поток сбрасывается после каждой команды

            // PASS goes before NICK and USER in the IRC login; JOIN follows once identified.
            writer.WriteLine("PASS " + oauth); //игрок "передал" IRC серверу свой oAuth
            writer.WriteLine("NICK " + username); //игрок "передаёт" серверу ник
            writer.WriteLine("USER " + username + " 8 * :" + username);
            writer.WriteLine("JOIN #" + channel);  // игрок "присоединяется" к чату канала
                                                   //устанавиливается время начала подключения
            lastMessageSent = DateTime.Now;

            // The send timer was just set, so this greeting goes out no sooner than two seconds
            // after login.
            SendTwitchMessage("HappyFBot Activated! StinkyCheese", true);
        }
    }

    //отправить сообщении Twitch
    private void SendTwitchMessages()
    {
        // Sends at most one queued line per call, and only when more than two seconds passed since
        // the last send.
        if (twitchStarted && DateTime.Now - lastMessageSent > TimeSpan.FromSeconds(2) && sendMessageQueue.Count > 0)
        {
            var message = sendMessageQueue.Dequeue();
            writer.WriteLine(chatPrefix + message); //павйер по ID chatPrefix оправляет message
                                                    //обновление таймера после отпраки сообщения
            lastMessageSent = DateTime.Now;
        }
    }

    //чтение чата
    private void ReadChat()
    {
        // Available > 0 keeps ReadLine from blocking the frame; only one line is handled per
        // frame.
        if (twitchStarted && twitchClient.Available > 0) //задаём условия - твич подключён и AVAILABLE у клиента > 0
        {
            var message = reader.ReadLine();//читаем строку-сообщение от сервера

            if (message.StartsWith("PING"))
            {
                // Echoes the PING payload back: "PING :tmi.twitch.tv" gets "PONG :tmi.twitch.tv".
                writer.WriteLine("PONG" + message.Substring(4)); // отвечаем серверу на проверку связи, иначе он закроет подключение
            }

            if (message.Contains("PRIVMSG"))
            {
                //ищем в строке-сообщении(message) private message(#) от Twitch, вкоторых игроки общаются между собой 
                int index;
                index = message.IndexOf("!", 1);

                var name = message.Substring(0, index); //создание переменной имени на сонове строки-сообщения
                name = name.Substring(1); // задаойм параметры имени

                // The next ':' after the first character starts the text; the line above gives
                // "!ShowMe".
                index = message.IndexOf(":", 1); // начало текста сообщения от зрителя
                message = message.Substring(index + 1); // записываем в переменную message через индексацию

                //отсылаем ответ зрителю в чат
                if (message[0] == '!')
                {
                    // Only commands are lowercased, so "!ShowMe" matches "!showme"; ordinary text
                    // keeps its case.
                    message = message.ToLower();
                }

                if (message == "!showme" || message == "!show me")
                {
                    SendTwitchMessage("@" + name + ", testing!", true);
                }

                //Вывод о подключении зрителе в игре
                if (!viewers.HasViewer(name))
                {
                    // AddViewer adds without checking, so the HasViewer test keeps names unique.
                    viewers.AddViewer(name);
                    ui.ShowNewViewer(name);
                }

                //Добавляем комментарий
                viewers.AddComment(name);
            }
        }
    }

    //апдейт здесь и далее задаются игровые события
    void Update()
    {
        if (twitchStarted)
        {
            ReadChat();
            SendTwitchMessages();
        }
    }
}

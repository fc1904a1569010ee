/*
 * Building a HandlerLRS at once creates a ConnectionToLRS and passes the given statement to its
 * sendStatement.
 */
using System.Security.Cryptography.X509Certificates;



using TinCan;
using TinCan.Extensions;
using TinCan.LRSResponses;
using TinCan.Documents;
using UnityEngine;

public class HandlerLRS
{
    ConnectionToLRS con;
    public HandlerLRS(Statement statement)
    {
        con = new ConnectionToLRS();
        con.sendStatement(statement);
    }

}

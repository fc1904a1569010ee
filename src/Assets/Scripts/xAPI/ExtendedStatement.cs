/*
 * Builds an xAPI statement and posts it through a new ConnectionToLRS. The actor, verb and target
 * come from the LearningStatement base. The result carries completion and success read from the
 * JSON input.
 */
using TinCan;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.xAPI
{
    public class ExtendedStatement : LearningStatement
    {
        Result res = new Result();
        
        public ExtendedStatement(User user, JsonValue statement) : base (user, statement)
        {
            res.completion = statement.Completion;
            res.success = statement.Success;
        }

        /// <summary>
        /// Assembles the statement and sends it before returning it, so passing the returned
        /// statement to SendStatement posts it again.
        /// </summary>
        public Statement CreateStatement()
        {
            Statement stmt = new Statement();
            stmt.actor = this.Actor;
            stmt.verb = this.Verb;
            stmt.target = this.Activity;
            stmt.result = this.res;

            ConnectionToLRS c = new ConnectionToLRS();
            c.sendStatement(stmt);
            return stmt;
        }

        public void SendStatement(Statement stmt)
        {
            ConnectionToLRS c = new ConnectionToLRS();
            c.sendStatement(stmt);
        }
    }
}

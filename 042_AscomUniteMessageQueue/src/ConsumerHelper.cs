using RabbitMQ.Client;
using RabbitMQ.Client.Impl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ascom.Unite.MessageQueue
{
    public static class ConsumerHelper
    {
        /// <summary>
        /// This helper method performs consumer cancellation in a way that wont throw an exception if the consumer or channel has become defunct/closed
        /// https://github.com/rabbitmq/rabbitmq-dotnet-client/issues/732
        /// </summary>
        /// <param name="consumer"></param>
        public static void SaferBasicCancel( this DefaultBasicConsumer consumer )
        {
            if( consumer == null )
            {
                return;
            }

            if( string.IsNullOrEmpty( consumer.ConsumerTag ) )
            {
                return;
            }

            if( consumer.Model == null )
            {
                return;
            }
            
            try
            {
                // If the tags cannot be read, BasicCancel is attempted anyway and any error is
                // ignored.
                if( TryGetConsumerTags( consumer.Model, out var consumerTags ) )
                {
                    if( !consumerTags.Contains( consumer.ConsumerTag ) )
                    {
                        // The consumer has already been cancelled - no need to do anything
                        return;
                    }
                }
                
                consumer.Model.BasicCancel( consumer.ConsumerTag );
            }
            catch (Exception)
            {
                // Ignore the exception, the channel or the connection probably is closed
            }
        }

        /// <summary>
        /// This helper method is used to gain access to the models consumer tags
        /// </summary>
        /// <param name="model"></param>
        /// <param name="consumerTags"></param>
        /// <returns></returns>
        public static bool TryGetConsumerTags( this IModel model, out IEnumerable<string> consumerTags )
        {
            consumerTags = Enumerable.Empty<string>();

            try
            {
                ModelBase modelBase = null;

                if( model is AutorecoveringModel autorecoveringModel )
                {
                    // An AutorecoveringModel wraps the real channel; here it is read through the
                    // dispatcher's private "model" field.
                    modelBase = modelFieldInfo.GetValue( autorecoveringModel.ConsumerDispatcher ) as ModelBase;
                }
                else if( model is ModelBase mb )
                {
                    modelBase = mb;
                }

                if( modelBase != null )
                {
                    consumerTags = modelBase.m_consumers.Keys.ToList();
                    return true;
                }
            }
            catch (Exception)
            {
                // Ignore the exception, the channel or the connection probably is closed
            }

            return false;
        }

        static FieldInfo GetModelFieldInfo()
        {
            // Resolved once when the class loads; if the type is missing, this throws while the
            // type is being initialised, not inside TryGetConsumerTags.
            return typeof( ModelBase ).Assembly.GetType( "RabbitMQ.Client.Impl.ConcurrentConsumerDispatcher" ).GetFields( BindingFlags.NonPublic | BindingFlags.Instance ).FirstOrDefault( field => field.Name == "model" );
        }

        static FieldInfo modelFieldInfo = GetModelFieldInfo();
    }
}

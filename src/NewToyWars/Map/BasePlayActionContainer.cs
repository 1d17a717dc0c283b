using UnityEngine;
using System;

namespace peldador.NewToyWars.Map
{
	/// <summary>
	/// Classe base capas de comportar ações de reprodução de animao do mapa
	/// </summary>
	public abstract class BasePlayActionContainer
	{
		/// <summary>
		/// Retorna o tempo necessario que se deve esperar pela próxima animação
		/// </summary>
		public abstract float SecondsToPlayNextAnimation
		{ get; }
		
		/// <summary>
		/// Executa a ação contindo nesse container
		/// </summary>
		/// <param name="dropHangUpAction">Ação a ser executada imediatamente após terminar de animar, pra liberar a próxima animação</param>
		public abstract bool Run (Action dropHangUpAction, int remainingActions);
	}
}

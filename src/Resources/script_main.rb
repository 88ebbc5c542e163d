  #-----------------------------------------------------------------------------
  # Helpers over the configuration: type 0 is weapons, 1 armors, 2 items.
  #-----------------------------------------------------------------------------
  TYPES = ['weapon', 'armor', 'item']

  def self.data(type)
    return [$data_weapons, $data_armors, $data_items][type]
  end

  def self.forges(type, id)
    return self.send(TYPES[type] + '_forges', id)
  end

  def self.extractions(type, id)
    return self.send(TYPES[type] + '_extractions', id)
  end

  def self.gold(type, id)
    return self.send(TYPES[type] + '_gold', id)
  end

  def self.number(type, id)
    return $game_party.send(TYPES[type] + '_number', id)
  end

  def self.gain(type, id, n)
    $game_party.send('gain_' + TYPES[type], id, n)
  end

  def self.play_se(se)
    $game_system.se_play(RPG::AudioFile.new(se[0], se[1], se[2]))
  end

  # Whether the materials of a forge, added up by object, are all held.
  def self.materials_held?(materials)
    needed = {}
    materials.each {|m| needed[[m[0], m[1]]] = (needed[[m[0], m[1]]] || 0) + m[2] }
    needed.each {|key, n| return false if self.number(key[0], key[1]) < n }
    return true
  end
end

#==============================================================================
# ** Window_BlacksmithList
#------------------------------------------------------------------------------
#  The objects that the shop offers in its current mode, as [TYPE, ID] pairs,
#  with the number the party holds.
#==============================================================================

class Window_BlacksmithList < Window_Selectable
  def initialize
    super(160, 64, 240, 416)
    self.active = false
    self.index = -1
    @entries = []
  end

  def entry
    return self.index < 0 ? nil : @entries[self.index]
  end

  def set(entries, enabled)
    @entries = entries
    @item_max = entries.size
    self.contents.dispose if self.contents != nil
    self.contents = Bitmap.new(width - 32, [@item_max, 1].max * 32)
    entries.each_with_index do |entry, i|
      object = Blacksmith.data(entry[0])[entry[1]]
      self.contents.font.color = enabled[i] ? normal_color : disabled_color
      self.contents.draw_text(4, i * 32, 164, 32, object.name)
      self.contents.draw_text(168, i * 32, 36, 32,
        Blacksmith.number(entry[0], entry[1]).to_s, 2)
    end
  end
end

#==============================================================================
# ** Window_BlacksmithInfo
#------------------------------------------------------------------------------
#  What the chosen object costs, takes and gives, one [TEXT, COLOR] a line.
#==============================================================================

class Window_BlacksmithInfo < Window_Base
  def initialize
    super(400, 64, 240, 416)
    self.contents = Bitmap.new(width - 32, height - 32)
  end

  def set(lines)
    self.contents.clear
    lines.each_with_index do |line, i|
      self.contents.font.color = line[1] || normal_color
      self.contents.draw_text(4, i * 32, 200, 32, line[0])
    end
  end
end

#==============================================================================
# ** Scene_Blacksmith
#------------------------------------------------------------------------------
#  The shop. w, a and i are the ids of the weapons, armors and items it can
#  forge; l is [CAN_FORGE?, CAN_EXTRACT?, CAN_ENCHANT?]. The rules (can_forge?,
#  forge, can_extract?, extract, can_enchant?, enchant and the lists) work
#  without the windows.
#==============================================================================

class Scene_Blacksmith
  STATS = { 'ATK' => 'atk', 'EVA' => 'eva', 'STR' => 'str_plus',
    'DEX' => 'dex_plus', 'AGI' => 'agi_plus', 'INT' => 'int_plus',
    'PDEF' => 'pdef', 'MDEF' => 'mdef' }

  def initialize(w, a, i, l = [true, true, true])
    @goods = [w, a, i]
    @abilities = l
  end

  #--------------------------------------------------------------------------
  # * Forging
  #--------------------------------------------------------------------------
  def forge_list
    list = []
    @goods.each_with_index do |ids, type|
      ids.each {|id| list.push([type, id]) if Blacksmith.forges(type, id) != nil }
    end
    return list
  end

  def can_forge?(type, id)
    materials = Blacksmith.forges(type, id)
    return false if !@abilities[0] || materials == nil || !@goods[type].include?(id)
    return false if $game_party.gold < Blacksmith.gold(type, id)[0]
    return Blacksmith.materials_held?(materials)
  end

  def forge(type, id)
    return buzzer unless can_forge?(type, id)
    Blacksmith.forges(type, id).each {|m| Blacksmith.gain(m[0], m[1], -m[2]) }
    $game_party.lose_gold(Blacksmith.gold(type, id)[0])
    Blacksmith.gain(type, id, 1)
    Blacksmith.play_se(Blacksmith::FORGE_SE)
    return true
  end

  #--------------------------------------------------------------------------
  # * Extracting
  #--------------------------------------------------------------------------
  def extract_list
    return list_of([0, 1, 2]) {|type, id| can_extract?(type, id) }
  end

  def can_extract?(type, id)
    return false if !@abilities[1] || Blacksmith.number(type, id) < 1
    return Blacksmith.extractions(type, id) != nil
  end

  def extract(type, id)
    return buzzer unless can_extract?(type, id)
    Blacksmith.gain(type, id, -1)
    Blacksmith.extractions(type, id).each {|m| Blacksmith.gain(m[0], m[1], m[2]) }
    $game_party.gain_gold(Blacksmith.gold(type, id)[1])
    Blacksmith.play_se(Blacksmith::EXTRACT_SE)
    return true
  end

  #--------------------------------------------------------------------------
  # * Enchanting
  #--------------------------------------------------------------------------
  def enchanting?
    return Blacksmith::USE_ENCHANTMENTS && @abilities[2] == true
  end

  # The weapons and armors held that may be enchanted.
  def equipment_list
    return list_of([0, 1]) {|type, id| enchantable?(type, id) }
  end

  def enchantable?(type, id)
    return false if !enchanting? || type > 1 || Blacksmith.number(type, id) < 1
    no_enchant = type == 0 ? Blacksmith::NO_ENCHANT_WEAPONS : Blacksmith::NO_ENCHANT_ARMORS
    return !no_enchant.include?(id)
  end

  def enchant_data?(item_id)
    return Blacksmith.enchant_stats(item_id) != nil ||
      Blacksmith.enchant_states(item_id) != nil ||
      Blacksmith.enchant_elements(item_id) != nil
  end

  # The items held that enchant something.
  def enchant_item_list
    return list_of([2]) {|type, id| enchanting? && Blacksmith.number(2, id) > 0 && enchant_data?(id) }
  end

  def can_enchant?(type, id, item_id)
    return false if !enchantable?(type, id) || $game_party.item_number(item_id) < 1
    return enchant_data?(item_id) && $game_party.gold >= Blacksmith.enchant_gold(item_id)
  end

  def enchant(type, id, item_id)
    return buzzer unless can_enchant?(type, id, item_id)
    $game_party.lose_item(item_id, 1)
    $game_party.lose_gold(Blacksmith.enchant_gold(item_id))
    equipment = Blacksmith.data(type)[id]
    (Blacksmith.enchant_stats(item_id) || []).each do |stat|
      next if (stat[0] == 'ATK' && type != 0) || (stat[0] == 'EVA' && type != 1)
      field = STATS[stat[0]]
      equipment.send(field + '=', equipment.send(field) + stat[1]) if field != nil
    end
    (Blacksmith.enchant_states(item_id) || []).each do |state|
      change_state(equipment, type, state[0], state[1])
    end
    elements = type == 0 ? equipment.element_set : equipment.guard_element_set
    (Blacksmith.enchant_elements(item_id) || []).each do |element|
      if element[0] == true || element[0] == 1
        elements.push(element[1]) unless elements.include?(element[1])
      elsif element[0] == false || element[0] == -1
        elements.delete(element[1])
      end
    end
    Blacksmith.play_se(Blacksmith::ENCHANT_SE)
    return true
  end

  # 1 plus, -1 minus (armors have no minus states), 0 neither.
  def change_state(equipment, type, value, state_id)
    if type == 0
      sets = [equipment.plus_state_set, equipment.minus_state_set]
    else
      sets = [equipment.guard_state_set]
      return if value == -1
    end
    sets.each {|set| set.delete(state_id) }
    sets[value == 1 ? 0 : 1].push(state_id) if value != 0
  end

  # The [TYPE, ID] pairs of the game's objects of these types that the block accepts.
  def list_of(types)
    list = []
    types.each do |type|
      data = Blacksmith.data(type)
      for id in 1...data.size
        list.push([type, id]) if yield(type, id)
      end
    end
    return list
  end

  def buzzer
    $game_system.se_play($data_system.buzzer_se)
    return false
  end

  #--------------------------------------------------------------------------
  # * Main Processing
  #--------------------------------------------------------------------------
  def main
    @spriteset = Spriteset_Map.new if Blacksmith::MAP_BACK
    @help_window = Window_Help.new
    @command_window = Window_Command.new(160, ['Forge', 'Extract', 'Enchant', 'Exit'])
    @command_window.y = 64
    for i in 0...3
      @command_window.disable_item(i) unless ability?(i)
    end
    @gold_window = Window_Gold.new
    @gold_window.y = 416
    @list_window = Window_BlacksmithList.new
    @info_window = Window_BlacksmithInfo.new
    @windows = [@help_window, @command_window, @gold_window, @list_window, @info_window]
    @windows.each {|window| window.back_opacity = 160 } if Blacksmith::MAP_BACK
    Graphics.transition
    loop do
      Graphics.update
      Input.update
      update
      break if $scene != self
    end
    Graphics.freeze
    @windows.each {|window| window.dispose }
    @spriteset.dispose if @spriteset != nil
  end

  def ability?(mode)
    return mode == 2 ? enchanting? : @abilities[mode]
  end

  def update
    @windows.each {|window| window.update }
    if @command_window.active
      update_command
    else
      update_list
    end
  end

  def update_command
    mode = @command_window.index
    if Input.trigger?(Input::B) || (Input.trigger?(Input::C) && mode == 3)
      $game_system.se_play($data_system.cancel_se)
      $scene = Scene_Map.new
    elsif Input.trigger?(Input::C)
      return buzzer unless ability?(mode)
      $game_system.se_play($data_system.decision_se)
      @mode, @equipment = mode, nil
      @command_window.active = false
      @list_window.active = true
      @list_window.index = 0
      refresh
    end
  end

  def update_list
    refresh_info if @list_window.index != @shown_index
    if Input.trigger?(Input::B)
      $game_system.se_play($data_system.cancel_se)
      if @equipment != nil
        @equipment = nil
      else
        @command_window.active = true
        @list_window.active = false
        @list_window.index = -1
      end
      refresh
    elsif Input.trigger?(Input::C)
      entry = @list_window.entry
      return buzzer if entry == nil
      if @mode == 0
        forge(entry[0], entry[1])
      elsif @mode == 1
        extract(entry[0], entry[1])
      elsif @equipment == nil
        $game_system.se_play($data_system.decision_se)
        @equipment = entry
      else
        enchant(@equipment[0], @equipment[1], entry[1])
      end
      refresh
    end
  end

  # Lists what the current mode offers, greying what can't be done now.
  def refresh
    @gold_window.refresh
    if !@list_window.active
      entries, enabled = [], []
    elsif @mode == 0
      entries = forge_list
      enabled = entries.collect {|e| can_forge?(e[0], e[1]) }
    elsif @mode == 1
      entries = extract_list
      enabled = entries.collect { true }
    elsif @equipment == nil
      entries = equipment_list
      enabled = entries.collect { true }
    else
      entries = enchant_item_list
      enabled = entries.collect {|e| can_enchant?(@equipment[0], @equipment[1], e[1]) }
    end
    @list_window.set(entries, enabled)
    @list_window.index = [[@list_window.index, entries.size - 1].min, 0].max if @list_window.active
    refresh_info
  end

  def refresh_info
    @shown_index = @list_window.index
    entry = @list_window.entry
    if entry == nil
      @help_window.set_text('')
      @info_window.set([])
      return
    end
    object = Blacksmith.data(entry[0])[entry[1]]
    @help_window.set_text(object.description)
    word = $data_system.words.gold
    lines = []
    if @mode == 0
      lines.push(["Price: #{Blacksmith.gold(entry[0], entry[1])[0]} #{word}"])
      material_lines(lines, Blacksmith.forges(entry[0], entry[1]), true)
    elsif @mode == 1
      lines.push(["Refund: #{Blacksmith.gold(entry[0], entry[1])[1]} #{word}"])
      material_lines(lines, Blacksmith.extractions(entry[0], entry[1]), false)
    elsif @equipment != nil
      lines.push(["Price: #{Blacksmith.enchant_gold(entry[1])} #{word}"])
      enchant_lines(lines, entry[1])
    end
    @info_window.set(lines)
  end

  def material_lines(lines, materials, needed)
    materials.each do |m|
      held = Blacksmith.number(m[0], m[1]) >= m[2]
      color = (needed && !held) ? @info_window.disabled_color : nil
      lines.push(["#{Blacksmith.data(m[0])[m[1]].name} x#{m[2]}", color])
    end
  end

  # What an enchant item changes, plus in PLUS_COLOR and minus in MINUS_COLOR.
  def enchant_lines(lines, item_id)
    (Blacksmith.enchant_stats(item_id) || []).each do |stat|
      sign = stat[1] < 0 ? '' : '+'
      color = stat[1] < 0 ? Blacksmith::MINUS_COLOR : Blacksmith::PLUS_COLOR
      lines.push(["#{stat[0]} #{sign}#{stat[1]}", color])
    end
    (Blacksmith.enchant_states(item_id) || []).each do |state|
      lines.push([sign_text(state[0]) + $data_states[state[1]].name, sign_color(state[0])])
    end
    (Blacksmith.enchant_elements(item_id) || []).each do |element|
      lines.push([sign_text(element[0]) + $data_system.elements[element[1]], sign_color(element[0])])
    end
  end

  def sign_text(value)
    return (value == true || value == 1) ? '+ ' : (value == 0 ? '= ' : '- ')
  end

  def sign_color(value)
    return (value == true || value == 1) ? Blacksmith::PLUS_COLOR :
      (value == 0 ? nil : Blacksmith::MINUS_COLOR)
  end
end
